namespace GeneralAutofocusSetup.Resources.Localization
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Localization {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Localization() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GeneralAutofocusSetup.Resources.Localization.Localization", typeof(Localization).Assembly);
                }
                return resourceMan;
            }
        }
        
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Autofocus failed..
        /// </summary>
        public static string AutofocusWidgetView_AutofocusFailed {
            get {
                return ResourceManager.GetString("AutofocusWidgetView_AutofocusFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The focus area is over-exposed: lower the exposure time or the light and try again..
        /// </summary>
        public static string AutofocusWidgetView_OverExposureError {
            get {
                return ResourceManager.GetString("AutofocusWidgetView_OverExposureError", resourceCulture);
            }
        }
    }
}
