/*
 * Code-behind for an autofocus widget: a zoomable canvas over a live image, where a left click
 * picks a focus square and starts autofocus through the view model, and a right-button drag draws
 * a measuring line that is turned into a magnification or an object length. Two one-shot 3.5 s
 * timers hide the focus rectangle and the measuring line after they are shown. A stopwatch runs
 * while the control is disabled, and a fast dispatcher timer copies its elapsed time into a label.
 * Values are read straight from text boxes, checked, and converted from displayed to source-image
 * pixels before being passed to the view model.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using GenICamGardasoftSetup.Mvvm.ViewModels;

using Timer = System.Timers.Timer;

namespace GenICamGardasoftSetup.Mvvm.Views
{
    /// <summary>
    /// Interaction logic for AutoFocusWidgetView.xaml
    /// </summary>
    public partial class AutoFocusWidgetView
    {
        private readonly Timer _timerFocusLine;
        /// <summary>
        /// One-shot timer that hides the focus rectangle 3.5 s after the control is re-enabled.
        /// </summary>
        private readonly Timer _timerFocusRectangle;

        /// <summary>
        /// Runs on the UI thread with a 1 ms interval; its tick only updates the label while the
        /// stopwatch is running.
        /// </summary>
        private readonly DispatcherTimer _dispatcherTimer = new DispatcherTimer();
        private readonly Stopwatch _stopWatch = new Stopwatch();
        private string _currentTime = string.Empty;

        public AutoFocusWidgetView()
        {
            InitializeComponent();

            // Create and setup transform group for zoom
            var tg = new TransformGroup();

            // The scale transform must stay child 0, because image_MouseWheel casts Children[0] to
            // ScaleTransform.
            var st = new ScaleTransform();
            tg.Children.Add(st);

            var tt = new TranslateTransform();
            tg.Children.Add(tt);
            Canvas.RenderTransform = tg;
            // Passing true for handledEventsToo makes wheel events reach the zoom handler even
            // when a child element has already marked them handled.
            Canvas.AddHandler(PreviewMouseWheelEvent,
                new MouseWheelEventHandler(image_MouseWheel), true);

            _dispatcherTimer.Tick += dt_Tick;
            _dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);

            // AutoReset false makes each Start fire Elapsed once; Elapsed comes on a thread-pool
            // thread, so the handlers marshal to the dispatcher.
            _timerFocusLine = new Timer(3500) { AutoReset = false };
            _timerFocusLine.Elapsed += TimerFocusLineElapsed;

            _timerFocusRectangle = new Timer(3500) { AutoReset = false };
            _timerFocusRectangle.Elapsed += TimerFocusRectangleElapsed;

            // to show the red line with the same width independent of the zoom level,
            // you have to set the RenderOptions.EdgeMode property to Aliased 
            FocusLine.SetValue(RenderOptions.EdgeModeProperty,
                EdgeMode.Aliased);
        }

        /// <summary>
        /// Zooms around the mouse: the transform origin becomes the pointer position as a fraction
        /// of the Border size, and the scale changes by 0.2 per wheel event.
        /// </summary>
        private void image_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Point p = e.GetPosition(Canvas);

            Canvas.RenderTransformOrigin = new Point(p.X / Border.ActualWidth,
                p.Y / Border.ActualHeight);

            var transformGroup = (TransformGroup)Canvas.RenderTransform;
            var st = (ScaleTransform)transformGroup.Children[0];

            // A zoom-out step is clamped so the scale never drops below 1; for example, at scale
            // 1.1 the step becomes -0.1, giving exactly 1.0. M11 of the group equals ScaleX
            // because the translate does not change it.
            double multiplier = (e.Delta > 0) ? 0.2 : -0.2;

            //preventing negative zoom (reducing image size)
            if (Math.Abs(multiplier - (-0.2)) <= 0 && transformGroup.Value.M11 + multiplier < 1)
                multiplier = 1 - transformGroup.Value.M11;

            // Both axes change together, which keeps the aspect ratio.
            st.ScaleX += multiplier;
            st.ScaleY += multiplier;
        }

        /// <summary>
        /// Stays 0 until a size change sees an image source with nonzero height, so this handler
        /// calls CalculateHeight only once; a zero-height source leaves it at 0 and the check runs
        /// again next time.
        /// </summary>
        private double _previousHeight;
        private void FrameworkElement_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_previousHeight == 0)
            {
                if (LiveViewImage.Source is ImageSource source)
                {
                    var currentHeight = source.Height;
                    if (Math.Abs(_previousHeight - currentHeight) > 0)
                    {
                        _previousHeight = currentHeight;
                        CalculateHeight();
                    }
                }
            }
        }

        /// <summary>
        /// Invoke runs the visibility change on the UI thread, since the timer fires on a worker
        /// thread.
        /// </summary>
        private void TimerFocusRectangleElapsed(object sender, ElapsedEventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                FocusRectangle.Visibility = Visibility.Hidden;
            });
        }

        private void TimerFocusLineElapsed(object sender, ElapsedEventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                FocusLine.Visibility = Visibility.Hidden;
            });
        }

        /// <summary>
        /// Formats as minutes:seconds:hundredths, so 1 min 5.37 s shows "01:05:37"; hours are not
        /// shown.
        /// </summary>
        private void dt_Tick(object sender, EventArgs e)
        {
            if (_stopWatch.IsRunning)
            {
                var ts = _stopWatch.Elapsed;
                _currentTime = string.Format("{0:00}:{1:00}:{2:00}",
                    ts.Minutes, ts.Seconds, ts.Milliseconds / 10);
                TimeLabel.Content = _currentTime;
            }
        }
        /// <summary>
        /// On disable, the stopwatch restarts from zero and the label starts updating. On enable,
        /// the stopwatch stops (the label keeps its last value), the close-up rectangle is hidden
        /// and the normal rectangle is shown; Stop then Start restarts its 3.5 s hide countdown.
        /// </summary>
        private void UIElement_OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var isEnabled = (bool)e.NewValue;

            if (isEnabled)
            {
                if (_stopWatch.IsRunning)
                {
                    _stopWatch.Stop();
                }

                FocusRectangleWhenCloseUp.Visibility = Visibility.Hidden;
                FocusRectangle.Visibility = Visibility.Visible;
                _timerFocusRectangle.Stop();
                _timerFocusRectangle.Start();
            }
            else
            {
                _stopWatch.Restart();
                _dispatcherTimer.Start();
            }
        }

        /// <summary>
        /// Shows the focus square's other side, scaled by the image aspect: with a 1920-wide,
        /// 1080-high source and a square of 96, the divider is 20 and the label shows 54. Invalid
        /// text, or a square wider than the source, leaves the label unchanged. A square of 0 gives
        /// an infinite divider and a label of 0.
        /// </summary>
        private void CalculateHeight()
        {
            if (!int.TryParse(FocusSquareTextBox.Text, out int squareWidth))
            { }
            else if (LiveViewImage.Source != null)
            {
                var heightImage = LiveViewImage.Source.Width;
                var widthImage = LiveViewImage.Source.Height;

                if (squareWidth > heightImage) return;

                var squareDevided = heightImage / squareWidth;
                var squareHeight = widthImage / squareDevided;

                FocusSquareLabel.Content =
                ((int)squareHeight).ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Runs only when the view model reports ButtonEnabled. Deltas, range and square size are
        /// checked in that order; the first failure shows a notification and returns before the
        /// rectangle or the AOI changes.
        /// </summary>
        private void LiveViewImage_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is AutoFocusWidgetViewModel viewModel && viewModel.ButtonEnabled)
            {
                viewModel.ResetPixelSize();

                if (!float.TryParse(FineSweepDeltaFp.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var deltaFpFine) ||
                    !float.TryParse(CoarseSweepDeltaFp.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var deltaFpCoarse))
                {
                    viewModel.ShowNotification(
                        GenICamGardasoftSetup.Resources.Localization.AutofocusWidgetView_Error_DeltaValuesInvalid,
                        OptoProductModuleApi.Dtos.ENotificationType.Error);
                    return;
                }

                // The range boxes are chosen by IsCurrent and parsed with the current culture,
                // while the deltas above use the invariant culture.
                if (!float.TryParse(viewModel.IsCurrent ? RangeMinCurrentTextBox.Text : RangeMinTextBox.Text, out var minimum) ||
                    !float.TryParse(viewModel.IsCurrent ? RangeMaxCurrentTextBox.Text : RangeMaxTextBox.Text, out var maximum))
                {
                    viewModel.ShowNotification(
                        GenICamGardasoftSetup.Resources.Localization.AutofocusWidgetView_Error_RangeValuesInvalid,
                        OptoProductModuleApi.Dtos.ENotificationType.Error);
                    return;
                }

                if (!int.TryParse(FocusSquareTextBox.Text, out int squareWidth))
                {
                    viewModel.ShowNotification(
                        GenICamGardasoftSetup.Resources.Localization.AutofocusWidgetView_Error_FocusSquareInvalid,
                        OptoProductModuleApi.Dtos.ENotificationType.Error);
                    return;
                }

                var heightImage = LiveViewImage.Source.Height;
                var widthImage = LiveViewImage.Source.Width;

                if (squareWidth > widthImage)
                {
                    viewModel.ShowNotification(
                        GenICamGardasoftSetup.Resources.Localization.AutofocusWidgetView_Error_FocusSquareGreaterThanImageSize,
                        OptoProductModuleApi.Dtos.ENotificationType.Error);
                    return;
                }

                // How much does a block need times for the image
                var squareDivider = widthImage / squareWidth;
                // Example: a source 1920 wide with a square of 96 gives a divider of 20, so the
                // rectangle covers 1/20 of the displayed width and height.
                var clickedPoint = e.GetPosition(LiveViewImage);
                FocusRectangle.Width = LiveViewImage.ActualWidth / squareDivider;
                FocusRectangle.Height = LiveViewImage.ActualHeight / squareDivider;

                // Centres the rectangle on the click and clamps it inside the displayed image:
                // with 960 displayed pixels the rectangle is 48 wide, and a click at x = 10 gives
                // 10 - 24 = -14, clamped to 0.
                var maxHorizontal = Math.Max(clickedPoint.X - LiveViewImage.ActualWidth / (squareDivider * 2), 0);
                maxHorizontal = Math.Min(maxHorizontal, LiveViewImage.ActualWidth - LiveViewImage.ActualWidth / squareDivider);
                var maxVertical = Math.Min(clickedPoint.Y - LiveViewImage.ActualHeight / (squareDivider * 2), LiveViewImage.ActualHeight - LiveViewImage.ActualHeight / squareDivider);
                maxVertical = Math.Max(maxVertical, 0);

                Canvas.SetLeft(FocusRectangle, maxHorizontal);
                Canvas.SetTop(FocusRectangle, maxVertical);

                // The AOI size in source pixels is rounded down to a multiple of 4: 1920/20 = 96
                // stays 96, and 1080/20 = 54 becomes 52.
                var focusWidth = (int)Math.Floor(widthImage / squareDivider) / 4 * 4;
                var focusHeight = (int)Math.Floor(heightImage / squareDivider) / 4 * 4;

                // The click is mapped to source pixels and shifted by half the AOI to centre it,
                // then clamped to [0, size - AOI] and rounded down to a multiple of 4; a click at
                // 480 of 960 displayed pixels gives 960 - 48 = 912.
                var aoiX = (int)Math.Floor(clickedPoint.X / LiveViewImage.ActualWidth * widthImage) - (int)Math.Ceiling(focusWidth / 2.0);
                var aoiY = (int)Math.Floor(clickedPoint.Y / LiveViewImage.ActualHeight * heightImage) - (int)Math.Ceiling(focusHeight / 2.0);
                aoiX = (int)Math.Min(Math.Max(aoiX, 0), widthImage - focusWidth) / 4 * 4;
                aoiY = (int)Math.Min(Math.Max(aoiY, 0), heightImage - focusHeight) / 4 * 4;

                AoiX.Content = aoiX.ToString();
                AoiY.Content = aoiY.ToString();

                // When the view model skips the camera crop, the normal rectangle is shown;
                // otherwise the close-up rectangle replaces it.
                if (viewModel.SkipImageCropOnCamera())
                {
                    FocusRectangle.Visibility = Visibility.Visible;
                }
                else
                {
                    FocusRectangle.Visibility = Visibility.Hidden;
                    FocusRectangleWhenCloseUp.Visibility = Visibility.Visible;
                }

                // An unparsable settle time falls back to 10 and is written back to the box so the
                // user sees the value that was used.
                if (!int.TryParse(SettleTimeText.Text, out var settleTimeAfterLensIsClosed))
                {
                    settleTimeAfterLensIsClosed = 10; // 10ms default when the input is not valid
                    SettleTimeText.Text = settleTimeAfterLensIsClosed.ToString();
                }

                // Index 0 means no export path; any other index uses ExportPath only if that
                // directory exists. The same index is also cast to EAutofocusSavingOptions.
                var folderPath = SaveToggleButton.SelectedIndex != 0
                    ? ExportPath.Text
                    : null;

                if (folderPath != null)
                {
                    var dirInfo = new DirectoryInfo(folderPath);
                    folderPath = dirInfo.Exists ? folderPath : null;
                }

                viewModel.StartAutoFocus(aoiX, aoiY, focusWidth, focusHeight,
                    settleTimeAfterLensIsClosed, minimum, maximum,
                    deltaFpFine, deltaFpCoarse, folderPath, (EAutofocusSavingOptions)SaveToggleButton.SelectedIndex);
            }
        }

        /// <summary>
        /// Starts a measuring drag: the line is hidden, the start point is stored in
        /// displayed-image coordinates (unclamped), and the pending hide is cancelled.
        /// </summary>
        private void LiveViewImage_OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            FocusLine.Visibility = Visibility.Hidden;
            FocusLine.X1 = e.GetPosition(LiveViewImage).X;
            FocusLine.Y1 = e.GetPosition(LiveViewImage).Y;
            _timerFocusLine.Stop();
        }

        private void LiveViewImage_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only the end point is clamped to the displayed image bounds.
            FocusLine.X2 = Math.Min(Math.Max(e.GetPosition(LiveViewImage).X, 0), LiveViewImage.ActualWidth);
            FocusLine.Y2 = Math.Min(Math.Max(e.GetPosition(LiveViewImage).Y, 0), LiveViewImage.ActualHeight);
            FocusLine.Visibility = Visibility.Visible;

            // vl is the x extent and hl the y extent of the line, converted to source pixels; a
            // 100-pixel drag on a 960-wide display of a 1920-wide source gives 200.
            var vl = (Math.Abs((FocusLine.X1) - (FocusLine.X2))) / LiveViewImage.ActualWidth * LiveViewImage.Source.Width;
            var hl = (Math.Abs((FocusLine.Y1) - (FocusLine.Y2))) / LiveViewImage.ActualHeight * LiveViewImage.Source.Height;

            if (DataContext is AutoFocusWidgetViewModel viewModel)
            {
                // With MagLengthIsChecked the known length gives the magnification; otherwise the
                // known magnification gives the length. A parse failure is reported through the
                // view model.
                if (viewModel.MagLengthIsChecked)
                {
                    if (double.TryParse(LengthTextBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var length))
                        MagTextBox.Text = viewModel.CalculateMag(vl, hl, length).ToString(CultureInfo.InvariantCulture);
                    else viewModel.InvalidLengthInput();
                }
                else
                {
                    if (double.TryParse(MagTextBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var mag))
                        LengthTextBox.Text = viewModel.CalculateLengthOfObject(vl, hl, mag).ToString(CultureInfo.InvariantCulture);
                    else viewModel.InvalidMagInput();
                }
            }

            // Restarts the 3.5 s countdown after which the line hides.
            _timerFocusLine.Stop();
            _timerFocusLine.Start();
        }

        private void FocusSquareTextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            CalculateHeight();
        }

        private void CartesianChart_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // NaN limits let both charts fall back to automatic axis ranges, undoing any zoom or
            // pan.
            CartesianChart.AxisX.First().MinValue = double.NaN;
            CartesianChart.AxisX.First().MaxValue = double.NaN;
            CartesianChart.AxisY.First().MinValue = double.NaN;
            CartesianChart.AxisY.First().MaxValue = double.NaN;

            CartesianChartCurrent.AxisX.First().MinValue = double.NaN;
            CartesianChartCurrent.AxisX.First().MaxValue = double.NaN;
            CartesianChartCurrent.AxisY.First().MinValue = double.NaN;
            CartesianChartCurrent.AxisY.First().MaxValue = double.NaN;
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item is checked, against the localized "Current" string;
            // current mode gets sweep steps 40/4, and any other mode gets 0.4/0.04.
            var isCurrentSelected = e.AddedItems[0] as string == GenICamGardasoftSetup.Resources.Localization.Current;
            CoarseSweepDeltaFp.Text = isCurrentSelected ? "40" : "0.4";
            FineSweepDeltaFp.Text = isCurrentSelected ? "4" : "0.04";
        }
    }
}
