// Stand-in for LiveCharts.Wpf (not served by any registry): the members the project calls,
// written from its callers. A chart is a renderer; these are plain data holders and controls.
using System.Windows;
using System.Windows.Controls;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// A chart with X and Y axes. It holds its series, axes and zoom setting; it draws nothing.
    /// </summary>
    public class CartesianChart : Control
    {
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(
            nameof(Series), typeof(SeriesCollection), typeof(CartesianChart), new PropertyMetadata(null));

        public static readonly DependencyProperty AxisXProperty = DependencyProperty.Register(
            nameof(AxisX), typeof(AxesCollection), typeof(CartesianChart), new PropertyMetadata(null));

        public static readonly DependencyProperty AxisYProperty = DependencyProperty.Register(
            nameof(AxisY), typeof(AxesCollection), typeof(CartesianChart), new PropertyMetadata(null));

        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register(
            nameof(Zoom), typeof(ZoomingOptions), typeof(CartesianChart), new PropertyMetadata(ZoomingOptions.None));

        public CartesianChart()
        {
            // Each chart gets its own empty collections (a shared default would be one list for
            // every chart), so XAML property elements can add axes to them directly.
            SetCurrentValue(SeriesProperty, new SeriesCollection());
            SetCurrentValue(AxisXProperty, new AxesCollection());
            SetCurrentValue(AxisYProperty, new AxesCollection());
        }

        public SeriesCollection Series
        {
            get => (SeriesCollection)GetValue(SeriesProperty);
            set => SetValue(SeriesProperty, value);
        }

        public AxesCollection AxisX
        {
            get => (AxesCollection)GetValue(AxisXProperty);
            set => SetValue(AxisXProperty, value);
        }

        public AxesCollection AxisY
        {
            get => (AxesCollection)GetValue(AxisYProperty);
            set => SetValue(AxisYProperty, value);
        }

        /// <summary>Which axes the user may zoom.</summary>
        public ZoomingOptions Zoom
        {
            get => (ZoomingOptions)GetValue(ZoomProperty);
            set => SetValue(ZoomProperty, value);
        }
    }
}
