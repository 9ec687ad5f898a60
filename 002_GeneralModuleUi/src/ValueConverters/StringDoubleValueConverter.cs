/*
 * Multi-value converter that uses only the first bound value. It returns that value as a double,
 * or NaN when it cannot be parsed, or as its string form, depending on the requested target type.
 * Any other target type throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace GeneralModuleUi.ValueConverters
{
    public class StringDoubleValueConverter : IMultiValueConverter
    {
        public object Convert(
            object[] values,
            Type targetType,
            object parameter,
            CultureInfo culture)
        {
            // An empty values array makes First throw, and a null first value throws at ToString.
            var value = values.First();
            if (targetType == typeof(double))
            {
                // Parsing uses the current thread culture, not the culture argument, so "1,5"
                // gives 1.5 under a German culture but 15 under English, where the comma is read
                // as a thousands separator.
                return double.TryParse(value.ToString(), out double doubleValue) ? doubleValue : double.NaN;
            }
            if (targetType == typeof(string))
            {
                return value.ToString();
            }

            throw new NotSupportedException("targetType");
        }

        public object[] ConvertBack(
            object value,
            Type[] targetTypes,
            object parameter,
            CultureInfo culture)
        {
            // Produces one entry per target type, each converted from the same edited value.
            return Array.ConvertAll(
                targetTypes,
                targetType =>
                {
                    // A double target receives the parsed value, with unparsable text becoming
                    // NaN. A double value for any other target is formatted as a current-culture
                    // string.
                    if (targetType == typeof(double))
                    {
                        return (object)(double.TryParse(value.ToString(), out double doubleValue) ? doubleValue : double.NaN);
                    }
                    if (value is double)
                    {
                        return ((double)value).ToString(CultureInfo.CurrentCulture);
                    }
                    // Doubles were handled above, so this branch covers string values and, for
                    // string targets, the text of any other value.
                    if (targetType == typeof(string) || value is string)
                    {
                        return value.ToString();
                    }

                    throw new NotSupportedException("targetTypes");
                });
        }
    }
}
