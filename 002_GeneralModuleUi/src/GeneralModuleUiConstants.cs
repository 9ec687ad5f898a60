using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using GeneralModuleUi.Resources;

namespace GeneralModuleUi
{
    public static class GeneralModuleUiConstants
    {
        public const int ReadValuesFromDeviceMenuItemId = 0;
        public const int ImportFileMenuItemId = 1;
        public const int ExportFileMenuItemId = 2;
        public const int PersistenceMenuItemId = 3;
        public const int PopulateByDefaultValues = 4;
        public const int ChangeConfigurationMenuItemId = 5;
        public const int OpenSettingsMenuItemId = 6;
        public const int ExportReadableFormMenuItemId = 7;
        public const int ConfigureLimitsMenuItemId = 8;

        public const char CsvDelimiter = ',';
        public const string CsvExtension = ".csv";
        public const string CsvDialogFilter = "Comma-separated values (.csv)|*.csv";
        public const string TxtDialogFilter = "txt files (*.txt)|*.txt";

        public const string BstrExtension = ".bstr";

        public const string BstrDialogFilter = "Basic string or binary string (.bstr)|*.bstr";

        public const string JsonFileDialogFilter = "Json-Files (.json)|*.json";

        public const string JsonFileDefaultExt = ".json";

        public const string JpgFileDialogFilter = "JPG |*.jpg";

        public const string JpgFileDialogExtension = ".jpg";

        public const string PngFileDialogFilter = "PNG |*.png";

        public const string PngFileExtension = ".png";

        public const string DefaultExportFileName = "ExportFile";

        public const int BytesPerEepromRow = 8;

        public const int PropertyStabilityDelay = 100;

        public const int PropertyStabilityTries = 3;

        public const string FloatFormat = "G";

        /// <summary>
        /// Returns the first Description attribute's text, or the enum member name when none is
        /// declared. A value not defined in the enum yields no field, so its string form is
        /// returned.
        /// </summary>
        public static string ToDescriptionString(this Enum value)
        {
            FieldInfo fieldInfo = value.GetType().GetField(value.ToString());
            if (fieldInfo == null)
            {
                return value.ToString();
            }
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? attributes[0].Description : value.ToString();
        }

        public static readonly char[] CsvCommentTokens =
        {
            '#'
        };

        /// <summary>
        /// Round-trips a double string through float, so precision beyond float is dropped. Parsing
        /// and output use the current culture, as the view models that parse the result do.
        /// Unparsable input is returned unchanged.
        /// </summary>
        public static string DoubleStringToFloatString(string value)
        {
            if (double.TryParse(value, out double result))
            {
                return ((float)result).ToString(CultureInfo.CurrentCulture);
            }

            return value;
        }
    }
}
