// Stand-in for LiveCharts.Wpf (not served by any registry): the members the project calls,
// written from its callers. A chart is a renderer; these are plain data holders and controls.
using System.Windows;
using System.Windows.Media;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// Base of every series: a title and the values it plots. Dependency properties, so both can
    /// be bound from XAML.
    /// </summary>
    public abstract class Series : FrameworkElement, ISeriesView
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title), typeof(string), typeof(Series), new PropertyMetadata(null));

        public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register(
            nameof(Values), typeof(IChartValues), typeof(Series), new PropertyMetadata(null));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public IChartValues Values
        {
            get => (IChartValues)GetValue(ValuesProperty);
            set => SetValue(ValuesProperty, value);
        }
    }

    /// <summary>
    /// Values joined by a line, with a marker at each point.
    /// </summary>
    public class LineSeries : Series
    {
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register(
            nameof(Fill), typeof(Brush), typeof(LineSeries), new PropertyMetadata(null));

        public static readonly DependencyProperty PointGeometrySizeProperty = DependencyProperty.Register(
            nameof(PointGeometrySize), typeof(double), typeof(LineSeries), new PropertyMetadata(0d));

        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
            nameof(StrokeThickness), typeof(double), typeof(LineSeries), new PropertyMetadata(0d));

        /// <summary>Brush for the area under the line.</summary>
        public Brush Fill
        {
            get => (Brush)GetValue(FillProperty);
            set => SetValue(FillProperty, value);
        }

        /// <summary>Diameter of each point marker.</summary>
        public double PointGeometrySize
        {
            get => (double)GetValue(PointGeometrySizeProperty);
            set => SetValue(PointGeometrySizeProperty, value);
        }

        /// <summary>Width of the line.</summary>
        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }
    }

    /// <summary>
    /// Values drawn as vertical bars.
    /// </summary>
    public class ColumnSeries : Series
    {
    }
}
