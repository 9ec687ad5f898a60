namespace GenICamGardasoftSetup.Resources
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
                    resourceMan = new global::System.Resources.ResourceManager("GenICamGardasoftSetup.Resources.Localization", typeof(Localization).Assembly);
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
        ///   Looks up a localized string similar to The focus area must be from {0} x {1} to {2} x {3} pixels..
        /// </summary>
        public static string AutofocusWidgetView_AreaSizeError {
            get {
                return ResourceManager.GetString("AutofocusWidgetView_AreaSizeError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The sweep steps are not valid numbers..
        /// </summary>
        public static string AutofocusWidgetView_Error_DeltaValuesInvalid {
            get {
                return ResourceManager.GetString("AutofocusWidgetView_Error_DeltaValuesInvalid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The focus square is larger than the image..
        /// </summary>
        public static string AutofocusWidgetView_Error_FocusSquareGreaterThanImageSize {
            get {
                return ResourceManager.GetString("AutofocusWidgetView_Error_FocusSquareGreaterThanImageSize", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The focus square is not a valid whole number..
        /// </summary>
        public static string AutofocusWidgetView_Error_FocusSquareInvalid {
            get {
                return ResourceManager.GetString("AutofocusWidgetView_Error_FocusSquareInvalid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The range values are not valid numbers..
        /// </summary>
        public static string AutofocusWidgetView_Error_RangeValuesInvalid {
            get {
                return ResourceManager.GetString("AutofocusWidgetView_Error_RangeValuesInvalid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Current.
        /// </summary>
        public static string Current {
            get {
                return ResourceManager.GetString("Current", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Focal power.
        /// </summary>
        public static string FocalPower {
            get {
                return ResourceManager.GetString("FocalPower", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enter a valid length..
        /// </summary>
        public static string InvalidLengthInput {
            get {
                return ResourceManager.GetString("InvalidLengthInput", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enter a valid magnification..
        /// </summary>
        public static string InvalidMagInput {
            get {
                return ResourceManager.GetString("InvalidMagInput", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Read min/max current.
        /// </summary>
        public static string ReadMinMaxCurrent {
            get {
                return ResourceManager.GetString("ReadMinMaxCurrent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Autofocus.
        /// </summary>
        public static string SystemName_Autofocus {
            get {
                return ResourceManager.GetString("SystemName_Autofocus", resourceCulture);
            }
        }
    }
}
