/*
 * Converts a double to a WPF GridLength for binding. NaN becomes an Auto size and anything that is
 * not a double becomes 0 pixels; ConvertBack returns the length's numeric Value.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace BelnoVia.Resources
{
    public class DoubleGridLengthConverter : IValueConverter
    {        
        public object Convert(object value, Type targetType, object parameter, 
            System.Globalization.CultureInfo culture)
        {
            if (value is double && double.IsNaN((double)value))
            {
                return new GridLength(0, GridUnitType.Auto);
            }

            // The one-argument GridLength constructor makes a pixel length, so 250.0 gives 250
            // pixels.
            return new GridLength(value is double ? (double)value : 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, 
            System.Globalization.CultureInfo culture)
        {
            // The Auto length made above converts back to 0, not NaN. Anything that is not a
            // GridLength converts back to null.
            return value is GridLength ? ((GridLength)value).Value : (double?)null;
        }
    }
}
