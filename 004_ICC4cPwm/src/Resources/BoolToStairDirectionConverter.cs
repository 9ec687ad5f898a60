/*
 * Maps a bool to a Material Design arrow icon for data binding. True gives the up arrow, false
 * gives the down arrow, and any non-bool value falls back to the up arrow.
 */
using MaterialDesignThemes.Wpf;
using System.Globalization;
using System.Windows.Data;

namespace ICC_4c_Pwm.Resources
{
    public class BoolToStairDirectionConverter:IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool v1)
            {
                return v1 ? PackIconKind.ArrowExpandUp : PackIconKind.ArrowExpandDown;
            }

            return PackIconKind.ArrowExpandUp;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter,
            CultureInfo culture)
        {
            if (value is PackIconKind v1)
            {
                // Only ArrowExpandUp maps back to true. Every other icon kind, including
                // ArrowExpandDown, gives false.
                return v1 == PackIconKind.ArrowExpandUp;
            }

            // A value that is not a PackIconKind, including null, also maps to false.
            return false;
        }
    }
}
