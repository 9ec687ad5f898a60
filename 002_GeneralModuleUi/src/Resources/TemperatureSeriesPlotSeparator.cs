using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using EepromDecodersModule.EepromDecoders;
using LiveCharts.Wpf;

namespace GeneralModuleUi.Resources
{
    public class TemperatureSeriesPlotSeparator : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The null check is redundant with the pattern match, which already fails on null.
            if (value != null && value is LensEepromStructure lensStructure)
            {
                var maximum = float.MinValue;
                var minimum = float.MaxValue;
                foreach (var series in lensStructure.TemperatureSeries)
                {
                    if (series.MeasurementSeriesPoints.Count > 0)
                    {
                        // Like the chart converter, points with fewer than two values are skipped.
                        var seriesMax = series.MeasurementSeriesPoints.Max(point => point.Count() > 1 ? (float)point[1].GetValue() : float.MinValue);
                        var seriesMin = series.MeasurementSeriesPoints.Min(point => point.Count() > 1 ? (float)point[1].GetValue() : float.MaxValue);

                        if (maximum < seriesMax)
                        {
                            maximum = seriesMax;
                        }

                        if (minimum > seriesMin)
                        {
                            minimum = seriesMin;
                        }
                    }
                }

                // The sentinels are untouched only when no series had usable points; then, or when
                // all values are equal, the default separator is used. Example: values from 2 to 12
                // give a step of (12 - 2) / 5 = 2, about five gridlines.
                if (Math.Abs(maximum - float.MinValue) > 0 && Math.Abs(minimum - float.MaxValue) > 0 && maximum > minimum)
                {
                    // The step is positive because maximum exceeds minimum.
                    return new Separator
                    {
                        Step = (maximum - minimum) / 5,
                        IsEnabled = true,
                        StrokeThickness = 1
                    };
                }
            }

            return new Separator
            {
                IsEnabled = true,
                StrokeThickness = 1
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
