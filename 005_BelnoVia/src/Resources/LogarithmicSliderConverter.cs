/*
 * Maps a number onto a slider position on a logarithmic scale and back, so 0 maps to 0 and 1000
 * maps to 1 and low values get more slider travel.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace BelnoVia.Resources
{
    public class LogarithmicSliderConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            // Only the first bound value is used, and an empty array throws.
            var x = values.First();
            
            if (targetType == typeof(double))
            {
                // Position = ln((x + 12.5) / 12.5) / ln(81). For example, x = 0 gives 0, x = 100
                // gives ln 9 / ln 81 = 0.5, and x = 1000 gives ln 81 / ln 81 = 1. The value is
                // parsed from its text, and unparsable text gives NaN.
                return Math.Log(((double.TryParse(x.ToString(), out double i) ? i : double.NaN) + 12.5) / 12.5) / (2.0 * Math.Log(9.0));
            }
            
            if (targetType == typeof(string))
            {
                // Here the first value must already be a boxed double, or the cast throws. The
                // result is formatted with the current culture.
                return (Math.Log((((double)x) + 12.5) / 12.5) / (2.0 * Math.Log(9.0))).ToString();
            }

            throw new NotSupportedException(nameof(targetType));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            return
            Array.ConvertAll(targetTypes, targetType =>
            {
                if (value is double)
                {
                    // This is the inverse of Convert: -12.5 + 12.5 * 81^position, rounded to a
                    // whole number, so 0.5 gives 100. This branch returns a string whatever the
                    // target type is.
                    var d = Math.Round(-12.5 + 12.5 * Math.Exp(2 * Math.Log(9) * (double)value));
                    return (d.ToString(System.Globalization.CultureInfo.CurrentCulture));
                }

                if (targetType == typeof(string) || value is string)
                {
                    // Unparsable text leaves doubleValue at 0, which maps back to "0".
                    double.TryParse(value.ToString(), out double doubleValue);
                    return (Math.Round(-12.5 + 12.5 * Math.Exp(2 * Math.Log(9) * doubleValue)).ToString(System.Globalization.CultureInfo.CurrentCulture));
                }
                
                throw new NotSupportedException(nameof(targetTypes));
            });
        }
    }
}
