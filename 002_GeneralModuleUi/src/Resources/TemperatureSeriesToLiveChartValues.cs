/*
 * Converts a list of temperature series into LiveCharts line series for a WPF binding. Each
 * temperature becomes one line with a transparent fill, titled with the temperature plus a
 * degree-Celsius suffix. Any other input yields an empty collection, and converting back returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using EepromDecodersModule.Dto;
using EepromDecodersModule.EepromDecoders;
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;

namespace GeneralModuleUi.Resources
{
    public class TemperatureSeriesToLiveChartValues : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is List<TemperatureSeries> temperatureSeries)
            {
                var chartValues = new SeriesCollection();
                foreach (var temperature in temperatureSeries)
                {
                    var series = new ChartValues<ObservablePoint>();
                    foreach (var point in temperature.MeasurementSeriesPoints)
                    {
                        // Points with fewer than two values cannot supply both coordinates and are
                        // skipped, but the series still gets its line, which may be empty.
                        if (point.Count >= 2)
                        {
                            // The second value becomes X and the first becomes Y, so a point
                            // holding [20, 5] is plotted at (5, 20).
                            series.Add(new ObservablePoint(((float)point[1].GetValue()), ((float)point[0].GetValue())));
                        }
                    }

                    chartValues.Add(new LineSeries
                    {
                        Title = temperature.Temperature + Localization.DegreeCelsius,
                        Values = series,
                        Fill = Brushes.Transparent,
                        PointGeometrySize = 10,
                        StrokeThickness = 3
                    });
                }
                
                return chartValues;
            }

            return new SeriesCollection();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
