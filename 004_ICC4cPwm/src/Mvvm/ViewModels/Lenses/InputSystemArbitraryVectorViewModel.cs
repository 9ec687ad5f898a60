/*
 * Backs an arbitrary-vector waveform editor with a paged data grid and a chart whose values are in
 * current or focal-power units. User actions become commands that call the view executor.
 * OnViewExecutorChange copies the executor's model back into the properties field by field, only
 * where values differ. The sample frequency lives in FloatDataModel fields. PostRegistration first
 * reads the frequency's device limits and adds a range rule, then loads device values; that rule
 * decides IsValid for the focus-lost and write-to-device calls. Setting SelectedOption switches
 * the y-axis title and the focal-power flag and reports the unit to the executor.
 */
using System;
using GeneralLensesModule.Mvvm.ViewModels;
using GeneralLensesModule.Dtos;
using GeneralModuleUi;
using GeneralModuleUi.Dto;
using Prism.Commands;
using System.Threading.Tasks;
using System.Windows.Input;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;
using LiveCharts;
using LiveCharts.Defaults;
using ICC4cPwmSdk.Dtos;
using ICC_4c_Pwm.Resources;
using System.Globalization;

namespace ICC_4c_Pwm.Mvvm.ViewModels.Lenses
{
    public class InputSystemArbitraryVectorViewModel
        : AbstractFocalSystemGridPlotViewModel
            <IInputSystemArbitraryVectorViewExecutor, InputSystemArbitraryVectorModel,
                InputSystemArbitraryVectorViewModel, FocalWaveformDataRow>
    {
        #region Commands

        public ICommand ToggleEditValuesCommand { get; set; }

        public ICommand SampleFrequencyFocusLostCommand { get; set; }

        public ICommand ExportValuesCommand { get; set; }

        public ICommand ImportValuesCommand { get; set; }

        #endregion //Commands

        public InputSystemArbitraryVectorViewModel() : base(5)
        {
            // The frequency and its limits start at 0 until PostRegistration reads the device
            // limits; the y-axis title starts as the current title until SetSelectedOption sets
            // it.
            _sampleFrequency = new FloatDataModel(0.0f);
            _sampleFrequencyMinimum = new FloatDataModel(0.0f);
            _sampleFrequencyMaximum = new FloatDataModel(0.0f);
            _yAxisTitle = Localization.InputSystem_ArbitraryVector_Current;

            AddRowToGridCommand = new DelegateCommand(AddRowToGrid);
            DeleteRowsCommand = new DelegateCommand<object>(DeleteRows);
            InsertRowCommand = new DelegateCommand<object>(InsertRow);

            NextPageCommand = new DelegateCommand(() => ViewExecutorModule.StepPointsNextPage());
            PreviousPageCommand = new DelegateCommand(() => ViewExecutorModule.StepPointsPreviousPage());
            // Leaving an edited grid row updates the plot for that row.
            DataGridFocusLostCommand = new DelegateCommand<FocalWaveformDataRow>(UpdatePlotValues);
            SampleFrequencyFocusLostCommand = new DelegateCommand(SampleFrequencyFocusLost);
            ToggleEditValuesCommand = new DelegateCommand(() => ViewExecutorModule.ToggleEditVisibility());
            ExportValuesCommand = new DelegateCommand(() => ViewExecutorModule.ExportValues());
            ImportValuesCommand = new DelegateCommand(() => ViewExecutorModule.ImportValues());
        }

        #region Properties

        public bool EasyProMode
        {
            get => _easyProMode;
            set => SetProperty(ref _easyProMode, value);
        }

        public ChartValues<ObservablePoint> VectorPoints
        {
            get => _vectorPoints;
            set => SetProperty(ref _vectorPoints, value);
        }

        /// <summary>
        /// Updates executor state first, then sends the frequency to the device together with the
        /// real-time flag and whether it passes the sample-rate rule.
        /// </summary>
        private void SampleFrequencyFocusLost()
        {
            ViewExecutorModule.ChangeSampleFrequencyState(_sampleFrequency.Value);
            ViewExecutorModule.ChangeSampleFrequencyDevice(_sampleFrequency.Value, _isRealTimeInputEnabled, IsValid());
        }

        /// <summary>
        /// Checks only the rule registered under nameof(SampleFrequencyText) in
        /// SetSampleFrequencyBoundaries.
        /// </summary>
        private bool IsValid()
        {
            return IsValid(nameof(SampleFrequencyText));
        }
        
        public void WriteValuesToDevice()
        {
            // Validity gates the write only in EasyProMode; outside it, values are written even
            // when the sample rate is out of range.
            if (IsValid() || !EasyProMode)
            {
                ViewExecutorModule.SetToDevice(EasyProMode);
            }
        }

        #endregion //Properties

        #region Fields

        private bool _isRunning;
        private bool _isRealTimeInputEnabled;

        /// <summary>
        /// The text, device and state properties all read the Representation of _sampleFrequency.
        /// </summary>
        private FloatDataModel _sampleFrequency;
        private FloatDataModel _sampleFrequencyMinimum;
        private FloatDataModel _sampleFrequencyMaximum;

        private bool _isEditVisible;
        private bool _isProgressVisible;
        private ChartValues<ObservablePoint> _vectorPoints;
        private bool _easyProMode;

        #endregion //Fields

        #region Properties

        public bool IsRealTimeInputEnabled
        {
            get => _isRealTimeInputEnabled;
            set => SetProperty(ref _isRealTimeInputEnabled, value);
        }

        public float SampleFrequencyMinimum
        {
            get => _sampleFrequencyMinimum.Value;
            // The float is stored in its current-culture text form.
            set => SetProperty(ref _sampleFrequencyMinimum, value.ToString(CultureInfo.CurrentCulture));
        }

        public float SampleFrequencyMaximum
        {
            get => _sampleFrequencyMaximum.Value;
            set => SetProperty(ref _sampleFrequencyMaximum, value.ToString(CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// The range rule is keyed on this property's name; setting it stores the text without
        /// contacting the device.
        /// </summary>
        public string SampleFrequencyText
        {
            get => _sampleFrequency.Representation;
            set => SetProperty(ref _sampleFrequency, value);
        }

        public string SampleFrequency
        {
            get => _sampleFrequency.Representation;
            set
            {
                // Normalizes the incoming text to float form before it is stored.
                string valueString = GeneralModuleUiConstants.DoubleStringToFloatString(value);

                // The device is contacted only when the stored value changed and parses to a
                // number, so text that yields NaN is kept but not sent.
                if (SetProperty(ref _sampleFrequency, valueString) && !float.IsNaN(_sampleFrequency.Value))
                {
                    SetWhenAvailable(_sampleFrequency, ()=> 
                    {
                        ViewExecutorModule.ChangeSampleFrequencyDevice(_sampleFrequency.Value, _isRealTimeInputEnabled, IsValid());

                    });
                }
            }
        }

        public string SampleFrequencyState
        {
            get => _sampleFrequency.Representation;
            set
            {
                SetPropertyIfStable(_sampleFrequency, ()=> 
                {
                    ViewExecutorModule.ChangeSampleFrequencyState(_sampleFrequency.Value);
                });
            }
        }

        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                // The change guard keeps ToggleRunning from firing when the model echoes the same
                // state back through OnViewExecutorChange.
                if (_isRunning != value)
                {
                    SetProperty(ref _isRunning, value);
                    ViewExecutorModule.ToggleRunning(value);
                }
            }
        }

        public override void PostRegistration()
        {
            // The limits must be read and the rule added before device values arrive; both waits
            // block the calling thread.
            SetSampleFrequencyBoundaries().Wait();
            ViewExecutorModule.GetValuesFromDevice().Wait();
        }

        #endregion //Properties

        #region Methods

        public bool IsEditVisible
        {
            get => _isEditVisible;
            set => SetProperty(ref _isEditVisible, value);
        }

        private async Task SetSampleFrequencyBoundaries()
        {
            // The maximum is requested only after the minimum has been awaited.
            SampleFrequencyMinimum = await ViewExecutorModule.GetMinimalSampleFrequencyFromDevice();
            SampleFrequencyMaximum = await ViewExecutorModule.GetMaximalSampleFrequencyFromDevice();

            // The rule reads _sampleFrequency.Value from the instance it checks, so later
            // frequency edits are validated against these limits without adding the rule again.
            Rules.AddRange(nameof(SampleFrequencyText),
                Localization.InputSystem_ArbitraryVector_Validation_SampleRate,
                _sampleFrequencyMinimum.Value,
                _sampleFrequencyMaximum.Value,
                x => x._sampleFrequency.Value,
                true,
                true);
        }

        public bool IsProgressVisible
        {
            get => _isProgressVisible;
            set => SetProperty(ref _isProgressVisible, value);
        }

        #endregion //Methods

        public override void OnViewExecutorChange(InputSystemArbitraryVectorModel model)
        {
            if (model == null)
            {
                return;
            }

            if (IsRealTime != model.IsRealTime)
            {
                IsRealTime = model.IsRealTime;
            }

            if (SelectedOption != (int)model.SelectedUnitOption)
            {
                // Through the setter, a changed unit is reported to the executor via UnitChanged.
                SelectedOption = (int)model.SelectedUnitOption;
            }

            if (IsEditVisible != model.IsEditValuesVisible)
            {
                IsEditVisible = model.IsEditValuesVisible;
            }

            if (IsProgressVisible != model.IsProgressVisible)
            {
                IsProgressVisible = model.IsProgressVisible;
            }

            // The tolerance avoids needless reformatting: a stored 2.5 against a model value of
            // 2.50005 differs by 0.00005 and is skipped. A real change goes through the
            // SampleFrequency setter and so is also sent to the device.
            if (Math.Abs(_sampleFrequency.Value - model.SampleFrequency) > 0.0001)
            {
                SampleFrequency = model.SampleFrequency.ToString(CultureInfo.CurrentCulture);
            }

            if (IsRunning != model.IsRunning)
            {
                // Through the setter this also calls ToggleRunning on the executor.
                IsRunning = model.IsRunning;
            }

            if (_isRealTimeInputEnabled != model.IsRealTime)
            {
                // Mirrors the same model flag as IsRealTime; this is the flag passed when the
                // sample frequency is sent to the device.
                IsRealTimeInputEnabled = model.IsRealTime;
            }

            // Compared by reference, so a new collection object is taken even if its points are
            // equal.
            if (VectorPoints != model.VectorPoints)
            {
                VectorPoints = model.VectorPoints;
            }

            // Chart points are compared with ObservableCollectionEquals rather than by reference.
            if (!ObservableCollectionEquals(StepPointsChart, model.StepPointsChart))
            {
                StepPointsChart = model.StepPointsChart;
            }

            if (PointsDataPageOffset != model.StepPointsPageOffset)
            {
                PointsDataPageOffset = model.StepPointsPageOffset;
            }

            if (PointsDataRowsPerPage != model.StepPointsRowsPerPage)
            {
                PointsDataRowsPerPage = model.StepPointsRowsPerPage;
            }

            if (PointsDataNumberOfRows != model.StepPointsNumberOfRows)
            {
                PointsDataNumberOfRows = model.StepPointsNumberOfRows;
            }

            if (StepPoints != model.RenderedStepPoints)
            {
                StepPoints = model.RenderedStepPoints;
            }

            if (Math.Abs(ProgressValue - model.ProgressValue) > 0.0001)
            {
                ProgressValue = model.ProgressValue;
            }

            if (SettingPointsInProgress != model.SettingPointsInProgress)
            {
                SettingPointsInProgress = model.SettingPointsInProgress;
            }
        }

        #region Fields

        private int _selectedOption;
        private string _yAxisTitle;
        private bool _isRealTime;
        private bool _isFocalPower;

        #endregion //Fields

        #region Properties
        
        public bool IsRealTime
        {
            get => _isRealTime;
            set => SetProperty(ref _isRealTime, value);
        }

        #endregion //Properties

        #region Methods

        public void SetMinAndMaxCurrent(double minCurrent, double maxCurrent)
        {
            ViewExecutorModule.SetMinAndMaxCurrent(minCurrent, maxCurrent);
        }

        #endregion //Methods

        public int SelectedOption
        {
            get => _selectedOption;
            set => SetSelectedOption(value);
        }

        public string YAxisTitle
        {
            get => _yAxisTitle;
            set => SetProperty(ref _yAxisTitle, value);
        }

        public bool IsFocalPower
        {
            get => _isFocalPower;
            set => SetProperty(ref _isFocalPower, value);
        }

        private void SetSelectedOption(int value)
        {
            // SetProperty's result marks a real change, so UnitChanged fires only then, while the
            // title and flag are refreshed on every call.
            bool hasOptionChanged = SetProperty(ref _selectedOption, value);

            IsFocalPower = _selectedOption == (int)EICC4cPwmUnitType.FocalPower;

            switch ((EICC4cPwmUnitType)_selectedOption)
            {
                case EICC4cPwmUnitType.Current:
                    YAxisTitle = Localization.InputSystem_ArbitraryVector_Current;
                    break;

                case EICC4cPwmUnitType.FocalPower:
                    YAxisTitle = Localization.InputSystem_ArbitraryVector_FocalPower;
                    break;

                // Any other unit throws, after the value has been stored and IsFocalPower set to
                // false.
                default:
                    throw new ArgumentOutOfRangeException("Not supported unit");
            }

            if (hasOptionChanged)
            {
                ViewExecutorModule.UnitChanged((EICC4cPwmUnitType)_selectedOption);
            }
        }

        /// <summary>
        /// Forwards the diopter range to the executor as its focal-power range.
        /// </summary>
        public void SetMinAndMaxDiopter(double minimum, double maximum)
        {
            ViewExecutorModule.SetMinAndMaxFocalPower(minimum, maximum);
        }

        public void RealTimeChanged()
        {
            ViewExecutorModule.RealTimeChanged();
        }

        /// <summary>
        /// Only this widget's executor gets the channel.
        /// </summary>
        public void SetChannel(EIcc4CInputSystemChannel channel)
        {
            ViewExecutorModule.SetChannel(channel);
        }
    }
}
