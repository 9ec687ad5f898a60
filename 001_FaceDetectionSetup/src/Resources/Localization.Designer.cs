namespace FaceDetectionSetup.Resources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Localization {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Localization() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FaceDetectionSetup.Resources.Localization", typeof(Localization).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AutofocusEnabled {
            get {
                return ResourceManager.GetString("AutofocusEnabled", resourceCulture);
            }
        }
        
        public static string AutofocusParamtersFailed {
            get {
                return ResourceManager.GetString("AutofocusParamtersFailed", resourceCulture);
            }
        }
        
        public static string AutofocusParamtersSuccess {
            get {
                return ResourceManager.GetString("AutofocusParamtersSuccess", resourceCulture);
            }
        }
        
        public static string CalculatedDistance {
            get {
                return ResourceManager.GetString("CalculatedDistance", resourceCulture);
            }
        }
        
        public static string CalibrationLoadedFailed {
            get {
                return ResourceManager.GetString("CalibrationLoadedFailed", resourceCulture);
            }
        }
        
        public static string CalibrationLoadedSuccess {
            get {
                return ResourceManager.GetString("CalibrationLoadedSuccess", resourceCulture);
            }
        }
        
        public static string FaceDetectionEnabled {
            get {
                return ResourceManager.GetString("FaceDetectionEnabled", resourceCulture);
            }
        }
        
        public static string LoadAutofocusCalibration {
            get {
                return ResourceManager.GetString("LoadAutofocusCalibration", resourceCulture);
            }
        }
        
        public static string LoadCameraMatrix {
            get {
                return ResourceManager.GetString("LoadCameraMatrix", resourceCulture);
            }
        }
        
        public static string OpenSettings {
            get {
                return ResourceManager.GetString("OpenSettings", resourceCulture);
            }
        }
        
        public static string OutisedeOfAccessibleRegionError {
            get {
                return ResourceManager.GetString("OutisedeOfAccessibleRegionError", resourceCulture);
            }
        }
        
        public static string SystemName_FaceDetection {
            get {
                return ResourceManager.GetString("SystemName_FaceDetection", resourceCulture);
            }
        }
    }
}
