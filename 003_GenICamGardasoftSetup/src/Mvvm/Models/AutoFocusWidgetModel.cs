/*
 * Holds the mutable state of the autofocus widget. The view executor writes results, limits and
 * flags here and publishes the whole object to the view. The constructor fills the result and
 * display fields and leaves the live image empty. Pixel limits, sweep deltas and mode flags keep
 * their defaults until executor calls set them.
 */
using GeneralModuleUi.Mvvm.Module.Model;
using LiveCharts.Defaults;
using System.Collections.Generic;
using System.Windows.Media;

namespace GenICamGardasoftSetup.Mvvm.Models {
    public class AutoFocusWidgetModel : AbstractWidgetModel {
        public AutoFocusWidgetModel(ActionButtonContextMenuItem[] actionList, float bestFocus, bool buttonEnabled, List<ObservablePoint> plotPoints, List<ObservablePoint> realPoints, 
            List<ObservablePoint> fineSweepPlotValues, bool magLengthIsChecked, List<ObservablePoint> fftPlotValues, bool updatePlots) : base(actionList) {
            BestFocus = bestFocus;
            ButtonEnabled = buttonEnabled;
            PlotPoints = plotPoints;
            RealPlotValues = realPoints;
            FineSweepPlotValues = fineSweepPlotValues;
            MagLengthIsChecked = magLengthIsChecked;
            LiveViewImage = null;
            FftPlotValues = fftPlotValues;
            UpdatePlots = updatePlots;
        }

        public float BestFocus { get; set; }
        /// <summary>
        /// Time spent in the last run's autofocus service call, in Stopwatch milliseconds.
        /// </summary>
        public long TimeNeededMiliseconds { get; set; }
        public bool ButtonEnabled { get; set; }
        public List<ObservablePoint> PlotPoints { get; set; }
        public ImageSource LiveViewImage { get; set; }
        public List<ObservablePoint> RealPlotValues { get; set; }
        public List<ObservablePoint> FineSweepPlotValues { get; set; }
        public bool MagLengthIsChecked { get; set; }
        /// <summary>
        /// Inclusive area limits read from the camera by SetPixelSizeLimits; StartAutofocus rejects
        /// any focus area outside them.
        /// </summary>
        public int MinimumPixelWidth { get; set; }
        public int MinimumPixelHeight { get; set; }
        public int MaximumPixelHeight { get; set; }
        public int MaximumPixelWidth { get; set; }
        public bool IsCurrent { get; set; }
        public List<ObservablePoint> FftPlotValues {get; set;}
        public bool UpdateCurrentRange { get; set; }
        public float CoarseSweepDelta { get; set; }
        public float FineSweepDelta { get; set; }
        public bool SkipImageCropOnCamera { get; set; }

        /// <summary>
        /// True only for the one publication that carries new plot data, and cleared straight after
        /// it.
        /// </summary>
        public bool UpdatePlots { get; set; }

    }
}
