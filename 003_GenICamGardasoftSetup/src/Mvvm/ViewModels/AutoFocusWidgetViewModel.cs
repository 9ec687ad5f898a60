/*
 * A WPF view model for an autofocus widget that forwards user actions to its view executor and
 * mirrors executor-side model state back into bindable properties. OnViewExecutorChange is the
 * return path: each pushed AutoFocusWidgetModel is copied field by field, and plot collections are
 * refilled in place. PostRegistration must run before the range properties hold real values,
 * because it loads the saving folder and focal power limits and then derives the current limits.
 * Focal power and current each keep a min/max pair of FloatDataModel fields, and each setter
 * checks its value against the other end of the pair.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Prism.Commands;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using GeneralModuleUi.Dto;
using LiveCharts;
using LiveCharts.Defaults;
using GenICamGardasoftSetup.Mvvm.Models;
using GenICamGardasoftSetup.Mvvm.ViewExecutors;
using System.Windows.Media;
using GeneralModuleUi;

namespace GenICamGardasoftSetup.Mvvm.ViewModels
{
    public class AutoFocusWidgetViewModel
        : AbstractWidgetViewModel<IAutoFocusWidgetViewExecutor, AutoFocusWidgetModel, AutoFocusWidgetViewModel>
    {
        private bool _buttonEnabled;


        private float _bestFocus;
        private long _miliSecondsElapsed;
        private ImageSource _liveViewImage;
        private bool _magLengthIsChecked;
        private double _minFocalPower;
        private double _maxFocalPower;

        private int _savingOption;
        private double _minCurrent;
        private double _maxCurrent;
        private bool _isCurrent;
        private bool _isCurrentAvailable;

        /// <summary>
        /// The folder command is built here so that it exists before any view binds to it.
        /// </summary>
        public AutoFocusWidgetViewModel()
        {
            SelectSavingFolderCommand = new DelegateCommand(SelectSavingFolder);
        }

        public ICommand SelectSavingFolderCommand { get; }

        private void SelectSavingFolder()
        {
            // A null result, such as a cancelled dialog, keeps the previous folder instead of
            // clearing it.
            var selectedPath = ViewExecutorModule.SelectSavingFolder();
            SavingFolder = selectedPath ?? SavingFolder;
        }

        /// <summary>
        /// These collections are created once and later cleared and refilled in
        /// OnViewExecutorChange, so a chart bound to them sees the new points without the property
        /// being replaced.
        /// </summary>
        private ChartValues<ObservablePoint> _plotPoints = new ChartValues<ObservablePoint>();
        private ChartValues<ObservablePoint> _realPlotValues = new ChartValues<ObservablePoint>();
        private List<int> _focusPortionOptions = new List<int> { 10, 5, 3, 2, 1 };

        private ChartValues<ObservablePoint> _fineSweepPlotValues = new ChartValues<ObservablePoint>();
        /// <summary>
        /// The Desktop is only the starting value; PostRegistration overwrites it with the path the
        /// executor loads.
        /// </summary>
        private string _savingFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

        public string SavingFolder
        {
            get => _savingFolder;
            set => SetProperty(ref _savingFolder, value);
        }

        //0 = No Saving of progress, 1 = Saving of progress
        public int SavingOption
        {
            get => _savingOption;
            set => SetProperty(ref _savingOption, value);
        }

        /// <summary>
        /// Any non-zero option counts as enabled, not only 1.
        /// </summary>
        public bool SavingEnabled => _savingOption != 0;

        public List<int> FocusPortionOptions
        {
            get => _focusPortionOptions;
            set => SetProperty(ref _focusPortionOptions, value);
        }

        public ImageSource LiveViewImage
        {
            get => _liveViewImage;
            set => SetProperty(ref _liveViewImage, value);
        }

        public ChartValues<ObservablePoint> PlotPoints
        {
            get => _plotPoints;
            set => SetProperty(ref _plotPoints, value);
        }

        public ChartValues<ObservablePoint> RealPlotValues
        {
            get => _realPlotValues;
            set => SetProperty(ref _realPlotValues, value);
        }

        public ChartValues<ObservablePoint> FineSweepPlotValues
        {
            get => _fineSweepPlotValues;
            set => SetProperty(ref _fineSweepPlotValues, value);
        }

        /// <summary>
        /// Both ends of the focal power range start at 0, and each range setter compares against
        /// the other field. The order in which PostRegistration fills them therefore matters.
        /// </summary>
        private FloatDataModel _rangeMin = new FloatDataModel(0);
        private FloatDataModel _rangeMax = new FloatDataModel(0);

        public bool MagLengthIsChecked
        {
            get => _magLengthIsChecked;
            // The executor is notified on every assignment, even when the value does not change.
            // OnViewExecutorChange compares values first to avoid echoing a model change back.
            set
            {
                SetProperty(ref _magLengthIsChecked, value);
                ViewExecutorModule.MagLengthIsCheckedChanged(_magLengthIsChecked);
            }
        }

        public void StartAutoFocus(int focusPointX, int focusPointY, int pixelWidth, int pixelHeight, int settleTime,
            float minFocalPower, float maxFocalPower, float fineSweepDelta, float coarseSweepDelta,
            string savePath, EAutofocusSavingOptions savingOption)
        {
            // All sweep parameters are passed straight through; this view model keeps no sweep
            // state of its own.
            ViewExecutorModule.StartAutofocus(focusPointX, focusPointY, pixelWidth, pixelHeight, settleTime, minFocalPower, maxFocalPower,
                fineSweepDelta, coarseSweepDelta, savePath, savingOption);
        }

        public string RangeMin
        {
            get => _rangeMin.Representation;
            set
            {
                // The input is rounded to three decimals before the ordering check, so the
                // comparison uses the stored form rather than the raw text.
                var convertedValue = ConvertRangeValue(value);

                // Only a value strictly below the current maximum is stored; anything else is
                // dropped silently and the old minimum stays. With max 8, typing 8 or 9 leaves the
                // minimum unchanged.
                if (_rangeMax.Value > Convert.ToSingle(convertedValue))
                {
                    SetProperty(ref _rangeMin, convertedValue);
                }
            }
        }

        public string RangeMinState
        {
            get => _rangeMin.Representation;
            set
            {
                // The incoming value is not used. The field's own Representation is handed to
                // SetPropertyIfStable together with a callback that re-applies it through the
                // validated RangeMin setter.
                SetPropertyIfStable(_rangeMin, () => RangeMin = _rangeMin.Representation);
            }
        }
        public string RangeMinText
        {
            get => _rangeMin.Representation;
            // Unlike RangeMin, this setter stores the text without rounding and without checking
            // it against the maximum.
            set => SetProperty(ref _rangeMin, value);
        }
        public string RangeMax
        {
            get => _rangeMax.Representation;
            set
            {
                var convertedValue = ConvertRangeValue(value);

                // This mirrors RangeMin: a maximum is kept only if it is strictly greater than the
                // current minimum.
                if (_rangeMin.Value < Convert.ToSingle(convertedValue))
                {
                    SetProperty(ref _rangeMax, convertedValue);
                }
            }
        }

        private static string ConvertRangeValue(string value)
        {
            value = Math.Round(Convert.ToDouble(value), 3).ToString(System.Globalization.CultureInfo.CurrentCulture);

            var floatValue = GeneralModuleUiConstants.DoubleStringToFloatString(value);
            return floatValue;
        }

        public string RangeMaxState
        {
            get => _rangeMax.Representation;
            set
            {
                SetPropertyIfStable(_rangeMax, () => RangeMax = _rangeMax.Representation);
            }
        }
        public string RangeMaxText
        {
            get => _rangeMax.Representation;
            set => SetProperty(ref _rangeMax, value);
        }

        public override void OnViewExecutorChange(AutoFocusWidgetModel model)
        {
            if (model == null)
            {
                return;
            }

            // Each scalar is assigned only when it differs, so repeated pushes of the same model
            // raise no change notifications.
            if (ButtonEnabled != model.ButtonEnabled)
            {
                ButtonEnabled = model.ButtonEnabled;
            }

            // The float is compared with a tolerance of 0.0001, so tiny rounding differences in
            // the best focus value do not trigger an update.
            if (Math.Abs(BestFocus - model.BestFocus) > 0.0001)
            {
                BestFocus = model.BestFocus;
            }

            if (MiliSecondsElapsed != model.TimeNeededMiliseconds)
            {
                MiliSecondsElapsed = model.TimeNeededMiliseconds;
            }

            // Plots are touched only when the model both carries the data and sets UpdatePlots; a
            // null collection leaves the previous points on the chart.
            if (model.PlotPoints != null&& model.UpdatePlots)
            {
                PlotPoints.Clear();
                PlotPoints.AddRange(model.PlotPoints);
            }

            if (model.RealPlotValues != null && model.UpdatePlots)
            {
                RealPlotValues.Clear();
                RealPlotValues.AddRange(model.RealPlotValues);
            }

            if (model.FftPlotValues != null && model.UpdatePlots)
            {
                FftPlotValues.Clear();
                FftPlotValues.AddRange(model.FftPlotValues);
            }

            if (model.FineSweepPlotValues != null && model.UpdatePlots)
            {
                FineSweepPlotValues.Clear();
                FineSweepPlotValues.AddRange(model.FineSweepPlotValues);
            }

            // Only frozen images are taken, since a frozen WPF Freezable can be read from threads
            // other than the one that created it. The reference check skips re-publishing the same
            // frame.
            if (model.LiveViewImage != null && model.LiveViewImage.IsFrozen && !ReferenceEquals(LiveViewImage, model.LiveViewImage))
            {
                LiveViewImage = model.LiveViewImage;
            }
            if (MagLengthIsChecked != model.MagLengthIsChecked)
            {
                MagLengthIsChecked = model.MagLengthIsChecked;
            }

            // The current range is recomputed only when the model asks for it, rather than on
            // every push.
            if (model.UpdateCurrentRange) //If update is required
            {
                UpdateCurrentRange();
            }
        }

        private void UpdateCurrentRange()
        {
            SetCurrentRange();
            // False is reported back to the executor after recomputing, so the request is
            // acknowledged once handled.
            ViewExecutorModule.SetUpdateCurrentRange(false);
        }

        public ChartValues<ObservablePoint> FftPlotValues
        {
            get => _fftPlotValues;
            set => SetProperty(ref _fftPlotValues, value);
        }

        public double MinFocalPower
        {
            get => _minFocalPower;
            set => SetProperty(ref _minFocalPower, value);
        }

        public double MaxFocalPower
        {
            get => _maxFocalPower;
            set => SetProperty(ref _maxFocalPower, value);
        }

        public long MiliSecondsElapsed
        {
            get => _miliSecondsElapsed;
            set => SetProperty(ref _miliSecondsElapsed, value);
        }

        public float BestFocus
        {
            get => _bestFocus;
            set => SetProperty(ref _bestFocus, value);
        }

        public bool ButtonEnabled
        {
            get => _buttonEnabled;
            set => SetProperty(ref _buttonEnabled, value);
        }

        public bool IsCurrent
        {
            get => _isCurrent;
            set => SetProperty(ref _isCurrent, value);
        }

        private List<string> _unitTypes = new List<string> { Resources.Localization.Current, Resources.Localization.FocalPower };
        private string _selectedUnitType = Resources.Localization.FocalPower;
        /// <summary>
        /// This is the backing field of FftPlotValues; it is declared here, away from its property.
        /// </summary>
        private ChartValues<ObservablePoint> _fftPlotValues = new ChartValues<ObservablePoint>();
        private bool _cropImageInCamera = true;

        public List<string> UnitTypes
        {
            get => _unitTypes;
            set => SetProperty(ref _unitTypes, value);
        }

        public string SelectedUnitType
        {
            get => _selectedUnitType;
            set
            {
                // The executor is told only when the selection actually changes. IsCurrent is true
                // only when the text exactly equals the localized Current label.
                if (SetProperty(ref _selectedUnitType, value))
                {
                    IsCurrent = value == Resources.Localization.Current;
                    ViewExecutorModule.SetIsCurrent(IsCurrent);
                } 
            }
        }

        public override void PostRegistration()
        {
            // The executor calls here run in a fixed order: saved path, pixel size limits, and
            // current availability are loaded before the saving option and the ranges are derived.
            SavingFolder = ViewExecutorModule.LoadPathFromFile();
            ViewExecutorModule.SetPixelSizeLimits();
            IsCurrentAvailable = ViewExecutorModule.IsCurrentAvailable();
            // Saving is switched on automatically only when a folder was loaded and current
            // control is available; otherwise the option keeps its earlier value.
            if (!string.IsNullOrEmpty(SavingFolder) && IsCurrentAvailable)
            {
                SavingOption = 1;
            }

            var (min, max) = ViewExecutorModule.SetRangeValues();
            MaxFocalPower = max;
            MinFocalPower = min;

            // The initial selection is inset by a fifth of the span from each end. For limits 0
            // and 10 the offset is 2, giving RangeMax "8" and RangeMin "2".
            var offset = (max - min) / 5.0f;

            // The maximum is set before the minimum, because RangeMin accepts a value only below
            // the stored maximum. Setting the minimum first would compare against the initial 0
            // and be rejected.
            RangeMax = (max - offset).ToString(System.Globalization.CultureInfo.CurrentCulture);
            RangeMin = (min + offset).ToString(System.Globalization.CultureInfo.CurrentCulture);


            // The current limits are set only after the focal power ones; they also run again
            // later whenever the model flags UpdateCurrentRange.
            SetCurrentRange();
        }

        private void SetCurrentRange()
        {
            var (min, max) = ViewExecutorModule.GetCurrentRangeValues();
            MaxCurrent = max;
            MinCurrent = min;

            // This uses the same one-fifth inset as the focal power range, so limits of 0 and 250
            // give a selected range of 50 to 200.
            var offset = (max - min) / 5.0f;

            // The maximum is again assigned before the minimum, for the same ordering reason as in
            // PostRegistration.
            RangeMaxCurrent = (max - offset).ToString(System.Globalization.CultureInfo.CurrentCulture);
            RangeMinCurrent = (min + offset).ToString(System.Globalization.CultureInfo.CurrentCulture);
        }

        public bool IsCurrentAvailable
        {
            get => _isCurrentAvailable;
            set => SetProperty(ref _isCurrentAvailable, value);
        }

        public override void PostCloseWidget()
        {
            ViewExecutorModule.WidgetClose();
        }

        public override void PostReopenWidget()
        {
            ViewExecutorModule.WidgetReopen();
        }

        public double CalculateLengthOfObject(double pixelX, double pixelY, double mag)
        {
            return ViewExecutorModule.CalculateLengthOfObject(pixelX, pixelY, mag);
        }
        public double CalculateMag(double pixelX, double pixelY, double length)
        {
            return ViewExecutorModule.CalculateMag(pixelX, pixelY, length);
        }

        public void InvalidLengthInput()
        {
            ViewExecutorModule.InvalidLengthInput();
        }

        public void InvalidMagInput()
        {
            ViewExecutorModule.InvalidMagInput();
        }
        public void ShowNotification(string text, OptoProductModuleApi.Dtos.ENotificationType notificationType)
        {
            ViewExecutorModule.ShowNotificationFromViewModel(text, notificationType);
        }

        public void ResetPixelSize()
        {
            ViewExecutorModule.ResetPixelSize();
        }

        public double MinCurrent
        {
            get => _minCurrent;
            set => SetProperty(ref _minCurrent, value);
        }
        public double MaxCurrent
        {
            get => _maxCurrent;
            set => SetProperty(ref _maxCurrent, value);
        }

        private FloatDataModel _rangeMinCurrent = new FloatDataModel(0);
        private FloatDataModel _rangeMaxCurrent = new FloatDataModel(0);

        public string RangeMinCurrent
        {
            get => _rangeMinCurrent.Representation;
            set
            {
                var convertedValue = ConvertRangeValue(value);

                // This keeps the same rule as RangeMin: a current minimum is stored only if it is
                // strictly below the current maximum.
                if (_rangeMaxCurrent.Value > Convert.ToSingle(convertedValue))
                {
                    SetProperty(ref _rangeMinCurrent, convertedValue);
                }
            }
        }

        public string RangeMinCurrentState
        {
            get => _rangeMinCurrent.Representation;
            set
            {
                // This follows RangeMinState: the incoming value is ignored and the stored
                // representation is re-applied through the validated setter.
                SetPropertyIfStable(_rangeMinCurrent, () => RangeMinCurrent = _rangeMinCurrent.Representation);
            }
        }

        public string RangeMinCurrentText
        {
            get => _rangeMinCurrent.Representation;
            // This stores the text as given, without rounding or an ordering check.
            set => SetProperty(ref _rangeMinCurrent, value);
        }

        public string RangeMaxCurrent
        {
            get => _rangeMaxCurrent.Representation;
            set
            {
                var convertedValue = ConvertRangeValue(value);

                // A current maximum is stored only if it is strictly above the current minimum.
                if (_rangeMinCurrent.Value < Convert.ToSingle(convertedValue))
                {
                    SetProperty(ref _rangeMaxCurrent, convertedValue);
                }
            }
        }

        public string RangeMaxCurrentState
        {
            get => _rangeMaxCurrent.Representation;
            set
            {
                // The stored representation is re-applied through the validated RangeMaxCurrent
                // setter via SetPropertyIfStable.
                SetPropertyIfStable(_rangeMaxCurrent, () => RangeMaxCurrent = _rangeMaxCurrent.Representation);
            }
        }

        public string RangeMaxCurrentText
        {
            get => _rangeMaxCurrent.Representation;
            // This stores the text as given, without rounding or an ordering check.
            set => SetProperty(ref _rangeMaxCurrent, value);
        }

        public bool SkipImageCropOnCamera()
        {
            return ViewExecutorModule.SkipImageCropOnCamera();
        }

        public bool CropImageInCamera
        {
            get => _cropImageInCamera;
            set
            {
                if (SetProperty(ref _cropImageInCamera, value))
                {
                    // The executor stores the inverse flag, so checking crop-in-camera sends false
                    // for skipping the crop. It is sent only when the value actually changes.
                    ViewExecutorModule.SetSkipImageCropOnCamera(!_cropImageInCamera);
                }
            }
        }
    }
}
