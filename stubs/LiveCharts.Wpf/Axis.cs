// Stand-in for LiveCharts.Wpf (not served by any registry): the members the project calls,
// written from its callers. A chart is a renderer; these are plain data holders and controls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace LiveCharts.Wpf
{
    /// <summary>
    /// The gridlines of an axis. A DependencyObject so its values can be bound; it is not an
    /// element, so it does not clash with UIElement.IsEnabled.
    /// </summary>
    public class Separator : DependencyObject
    {
        public static readonly DependencyProperty StepProperty = DependencyProperty.Register(
            nameof(Step), typeof(double), typeof(Separator), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(
            nameof(IsEnabled), typeof(bool), typeof(Separator), new PropertyMetadata(true));

        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
            nameof(StrokeThickness), typeof(double), typeof(Separator), new PropertyMetadata(0d));

        /// <summary>Distance between gridlines in axis units; NaN lets the chart pick one.</summary>
        public double Step
        {
            get => (double)GetValue(StepProperty);
            set => SetValue(StepProperty, value);
        }

        /// <summary>Whether the gridlines are drawn.</summary>
        public bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set => SetValue(IsEnabledProperty, value);
        }

        /// <summary>Width of each gridline.</summary>
        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }
    }

    /// <summary>
    /// One chart axis. MinValue and MaxValue are NaN when the chart chooses the range itself.
    /// </summary>
    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(
            nameof(MinValue), typeof(double), typeof(Axis), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(
            nameof(MaxValue), typeof(double), typeof(Axis), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty LabelFormatterProperty = DependencyProperty.Register(
            nameof(LabelFormatter), typeof(Func<double, string>), typeof(Axis), new PropertyMetadata(null));

        public static readonly DependencyProperty SeparatorProperty = DependencyProperty.Register(
            nameof(Separator), typeof(Separator), typeof(Axis), new PropertyMetadata(null));

        public double MinValue
        {
            get => (double)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        /// <summary>Turns an axis value into its label text.</summary>
        public Func<double, string> LabelFormatter
        {
            get => (Func<double, string>)GetValue(LabelFormatterProperty);
            set => SetValue(LabelFormatterProperty, value);
        }

        public Separator Separator
        {
            get => (Separator)GetValue(SeparatorProperty);
            set => SetValue(SeparatorProperty, value);
        }
    }

    /// <summary>
    /// The axes along one direction of a chart.
    /// </summary>
    public class AxesCollection : ObservableCollection<Axis>
    {
        public AxesCollection()
        {
        }

        public AxesCollection(IEnumerable<Axis> axes)
            : base(axes)
        {
        }
    }
}
