using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;
using ICC_4c_Pwm.Utils;
using ICC4cPwmSdk.Dtos;
using Prism.Commands;
using Unity;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using System.Collections.ObjectModel;
using ICC_4c_Pwm.Device.Dtos;
using static ICC_4c_Pwm.Resources.Localization;
using ICC_4c_Pwm.Mvvm.Models;

namespace ICC_4c_Pwm.Mvvm.ViewModels.Lenses
{
    /// <summary>
    /// Widget view model for one input-system channel. It owns four input-system child view models
    /// and an XPR view model, passes current and diopter limits down to them, and sends the start,
    /// save, close and refresh actions to its view executor.
    /// </summary>
    public class InputSignalViewModel : AbstractWidgetViewModel<IInputSignalViewExecutor, InputSignalModel, InputSignalViewModel>
    {
        #region Views
        /// <summary>
        /// Unity fills these [Dependency] properties after the constructor runs, so they are null
        /// in the constructor. PostConstructor and every later method expect them to be set.
        /// </summary>
        [Dependency]
        public InputSystemStaticInputViewModel InputSystemStaticInputViewModel { get; set; }

        [Dependency]
        public InputSystemSignalGeneratorViewModel InputSystemSignalGeneratorViewModel { get; set; }

        [Dependency]
        public InputSystemAnalogInputViewModel InputSystemAnalogInputViewModel { get; set; }

        [Dependency]
        public InputSystemArbitraryVectorViewModel InputSystemArbitraryVectorViewModel { get; set; }

        /// <summary>
        /// Injected like the four input-system children, but PostConstructor, SaveConfiguration and
        /// the close/reopen hooks handle it separately.
        /// </summary>
        [Dependency]
        public XprInputSignalViewModel XprInputSignalViewModel { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// Setting this to false also forces IsRealTimeInputEnabled to false, which calls
        /// ToggleRealTime(false) and notifies two children. That happens on each false assignment,
        /// even if it was already false. Setting it to true never turns real time back on.
        /// </summary>
        public bool IsRealtimeModeAvailable
        {
            get { return _isRealtimeModeAvailable; }
            set
            {
                SetProperty(ref _isRealtimeModeAvailable, value);
                if (!value)
                {
                    IsRealTimeInputEnabled = false;
                }
            }
        }

        /// <summary>
        /// All four commands are built once in the constructor and never replaced.
        /// </summary>
        public ICommand ToggleRunningCommand { get; }
        public ICommand SaveConfigurationCommand { get; }
        public ICommand CloseConfigurationCommand { get; }
        public ICommand RefreshConfigurationCommand { get; }
        #endregion

        #region Properties

        private ImmutableList<string> _signals;
        private string _selectedSignal;
        private bool _isRealTimeInputEnabled;
        private bool _isUnknownDevice;
        private double _minimumCurrent;
        private double _maximumCurrent;
        private double _minimumDiopter;
        private double _maximumDiopter;
        private EIcc4CInputSystemChannel _channel;
        private bool _isUnknownXpr;
        private bool _isConfigurationVisible;

        /// <summary>
        /// The start button starts out visible. OnViewExecutorChange later sets it to the inverse
        /// of the model's real-time flag.
        /// </summary>
        private bool _isStartButtonVisibleAndEnabled = true;
        /// <summary>
        /// Copied from the module constants. The selected type below starts at the first entry, and
        /// First() throws if that constant list is empty.
        /// </summary>
        private ObservableCollection<UnknownDeviceType> _unknownDeviceType =
            new ObservableCollection<UnknownDeviceType>(Icc4cPwmModuleConstants.UnknownDeviceTypes);

        private ICC_4c_Pwm.Device.Dtos.UnknownDeviceType _selectedDeviceType =
            Icc4cPwmModuleConstants.UnknownDeviceTypes.First();

        private bool _isRealtimeModeAvailable = true;

        #endregion

        /// <summary>
        /// Only the channel is stored here, for PostConstructor. The dependencies are not injected
        /// yet, so nothing can touch the children. The close command only hides the configuration
        /// panel and saves nothing.
        /// </summary>
        public InputSignalViewModel(EIcc4CInputSystemChannel channel)
        {
            _channel = channel;
            ToggleRunningCommand = new DelegateCommand(SetToDevice);
            SaveConfigurationCommand = new DelegateCommand(SaveConfiguration);
            CloseConfigurationCommand = new DelegateCommand(() => ViewExecutorModule.SetIsConfigurationVisible(false));
            RefreshConfigurationCommand = new DelegateCommand(RefreshConfiguration);
        }

        /// <summary>
        /// Goes through the public setters, so the bound fields raise change notifications. It does
        /// not push the current limits to the children. SetMinMaxDiopter is started without
        /// awaiting, so the diopter fields update after this method returns.
        /// </summary>
        private void RefreshConfiguration()
        {
            var (minCurrent, maxCurrent) = ViewExecutorModule.GetMinMaxCurrent();
            MinimumCurrent = minCurrent;
            MaximumCurrent = maxCurrent;

            SetMinMaxDiopter();
        }

        /// <summary>
        /// Order matters here. For a known device the diopter range is checked first, and an
        /// inverted range returns before any current is written. A valid diopter range is written
        /// before the current check, so a rejected current range still leaves the diopter edit
        /// applied. For example, diopter -2..3 with current 50..50 edits the diopters, then shows
        /// the invalid-limits notice, because equal currents fail the strict less-than test.
        /// </summary>
        private void SaveConfiguration()
        {
            if (!IsUnknownDevice)
            {
                if (_minimumDiopter > _maximumDiopter)
                {
                    ViewExecutorModule.ShowNotificationInvalidLimits();
                    return;
                }
                else
                {
                    ViewExecutorModule.EditDiopterMinMax(_minimumDiopter, _maximumDiopter);
                }
            }
            if (_minimumCurrent < _maximumCurrent)
            {
                ViewExecutorModule.SetMinMaxCurrentInDevice(_minimumCurrent, _maximumCurrent);
                SetMinMaxCurrentForWidgets(_minimumCurrent, _maximumCurrent);
                // The unknown device counts as XPR only when its type string equals the XPR9
                // resource string. The flag goes to the executor before the XPR child is set up.
                IsUnknownXpr = SelectedDeviceType.Type.Equals(XPR9);
                ViewExecutorModule.SetIsUnknownXpr(IsUnknownXpr);
                if (IsUnknownXpr)
                {
                    XprInputSignalViewModel.SetSingleChannel();
                    // XPR registration runs on a background task, so the configuration panel
                    // closes without waiting for it.
                    Task.Factory.StartNew(() => XprInputSignalViewModel.PostRegistration());
                }
                ViewExecutorModule.SetIsConfigurationVisible(false);
            }
            else
            {
                ViewExecutorModule.ShowNotificationInvalidLimits();
            }
        }
        #region Receive From server
        public ObservableCollection<UnknownDeviceType> UnknownDeviceTypes
        {
            get { return _unknownDeviceType; }
            set { SetProperty(ref _unknownDeviceType, value); }
        }
        /// <summary>
        /// The selected type's current limits overwrite whatever the user typed in the current
        /// fields. SetProperty's result is ignored, so this copy happens even when the same type is
        /// assigned again.
        /// </summary>
        public UnknownDeviceType SelectedDeviceType
        {
            get { return _selectedDeviceType; }
            set
            {
                SetProperty(ref _selectedDeviceType, value);
                MinimumCurrent = _selectedDeviceType.MinCurrent;
                MaximumCurrent = _selectedDeviceType.MaxCurrent;
            }
        }
        #endregion

        #region Set to Device
        /// <summary>
        /// SetMinMaxDiopter fills these, rounded to three decimals. User edits are checked only in
        /// SaveConfiguration.
        /// </summary>
        public double MinimumDiopter
        {
            get { return _minimumDiopter; }
            set { SetProperty(ref _minimumDiopter, value); }
        }

        public double MaximumDiopter
        {
            get { return _maximumDiopter; }
            set { SetProperty(ref _maximumDiopter, value); }
        }
        /// <summary>
        /// SetMinAndMaxCurrent writes the backing fields directly, so it bypasses these setters and
        /// raises no change notification for them.
        /// </summary>
        public double MinimumCurrent
        {
            get { return _minimumCurrent; }
            set { SetProperty(ref _minimumCurrent, value); }
        }
        public double MaximumCurrent
        {
            get { return _maximumCurrent; }
            set { SetProperty(ref _maximumCurrent, value); }
        }

        public bool IsUnknownDevice
        {
            get { return _isUnknownDevice; }
            set { SetProperty(ref _isUnknownDevice, value); }
        }

        public bool IsUnknownXpr
        {
            get => _isUnknownXpr;
            set => SetProperty(ref _isUnknownXpr, value);
        }

        /// <summary>
        /// Matching is by exact string, so the selected signal must equal one of these resource
        /// strings for anything to be written. A name with no entry, such as an XPR selection, does
        /// nothing. Only the child for the current signal writes its values.
        /// </summary>
        public void SetToDevice()
        {
            var inputSystemWidgetMappings = new Dictionary<string, Action>
            {
                [InputSystemType_StaticInput] = () => InputSystemStaticInputViewModel.WriteValuesToDevice(),
                [InputSystemType_SignalGenerator] = () => InputSystemSignalGeneratorViewModel.WriteValuesToDevice(),
                [InputSystemType_AnalogInput] = () => InputSystemAnalogInputViewModel.WriteValuesToDevice(),
                [InputSystemType_ArbitraryVector] = () => InputSystemArbitraryVectorViewModel.WriteValuesToDevice(),
            };
            if (inputSystemWidgetMappings.TryGetValue(SelectedSignal, out var writeValuesAction))
            {
                writeValuesAction.Invoke();
            }
        }

        public ImmutableList<string> Signals
        {
            get { return _signals; }
            set { SetProperty(ref _signals, value); }
        }
        /// <summary>
        /// Kept as the inverse of the model's IsRealTime in OnViewExecutorChange.
        /// </summary>
        public bool IsStartButtonVisibleAndEnabled
        {
            get { return _isStartButtonVisibleAndEnabled; }
            set { SetProperty(ref _isStartButtonVisibleAndEnabled, value); }
        }

        /// <summary>
        /// The executor and two children are told before the field changes, and on every
        /// assignment, including repeats of the current value. The static and analog input children
        /// are not notified.
        /// </summary>
        public bool IsRealTimeInputEnabled
        {
            get { return _isRealTimeInputEnabled; }
            set
            {
                ViewExecutorModule.ToggleRealTime(value);
                InputSystemSignalGeneratorViewModel.RealTimeChanged();
                InputSystemArbitraryVectorViewModel.RealTimeChanged();
                SetProperty(ref _isRealTimeInputEnabled, value);
            }
        }
        /// <summary>
        /// The equality guard stops repeated assignments from OnViewExecutorChange from calling the
        /// executor again. Real-time availability is updated before the executor hears of the new
        /// selection. So choosing analog input switches real time off first.
        /// </summary>
        public string SelectedSignal
        {
            get { return _selectedSignal; }
            set
            {
                if (_selectedSignal == value)
                {
                    return;
                }

                SetProperty(ref _selectedSignal, value);
                UpdateRealTimeAvailability(value);
                ViewExecutorModule.SelectionChanged(value);
            }
        }

        /// <summary>
        /// Analog input is the only signal without real time. Selecting it gives false, and any
        /// other name, including null, gives true.
        /// </summary>
        private void UpdateRealTimeAvailability(string value)
        {
            IsRealtimeModeAvailable = (value != InputSystemType_AnalogInput);
        }

        #endregion

        /// <summary>
        /// Each entry pairs a path from this view model to a widget view model with the path to its
        /// model at the same depth. The first entry is this widget and its own model, and nested
        /// focal-power and transition children are reached two levels down. The model paths depend
        /// on PostConstructor having attached the child models.
        /// </summary>
        protected override IList<(Func<InputSignalViewModel, IWidgetViewModel>, Func<InputSignalModel,
            AbstractWidgetModel>)> ViewModelsFunctionEventList
        {
            get
            {
                return new List<(Func<InputSignalViewModel, IWidgetViewModel>,
                    Func<InputSignalModel, AbstractWidgetModel>)>
                {
                    (viewModel => viewModel, model => model),
                    (viewModel => viewModel.InputSystemStaticInputViewModel, model => model.InputSystemStaticInput),
                    (viewModel => viewModel.InputSystemStaticInputViewModel.GetFocalPowerViewModel(),
                        model => model.InputSystemStaticInput.InputSystemFocalPowerModel),
                    (viewModel => viewModel.InputSystemSignalGeneratorViewModel,
                        model => model.InputSystemSignalGenerator),
                    (viewModel => viewModel.InputSystemArbitraryVectorViewModel,
                        model => model.InputSystemArbitraryVector),
                    (viewModel => viewModel.XprInputSignalViewModel, model => model.XprInputSignal),
                    (viewModel => viewModel.InputSystemAnalogInputViewModel,
                        model => model.InputSystemAnalogInput),
                    (viewModel => viewModel.InputSystemAnalogInputViewModel
                            .InputSystemAnalogTransitionCurrentViewModel,
                        model => model.InputSystemAnalogInput.InputSystemAnalogTransitionCurrentModel),
                    (viewModel => viewModel.InputSystemAnalogInputViewModel.InputSystemAnalogTransitionFocalPowerViewModel,
                        model => model.InputSystemAnalogInput.InputSystemAnalogTransitionFocalPowerModel),
                };
            }
        }

        /// <summary>
        /// The container has post-constructed each child as the first commit did here: its
        /// platform, then the child view model, which attaches its own children's models. Each
        /// child's model is attached to this model before the base call, so the base sees a
        /// complete model tree. Only the XPR platform is post-constructed again, once it knows it
        /// is shown inside this widget.
        /// </summary>
        public override void PostConstructor()
        {
            // The channel goes to this executor first. Each child's model is then attached to this
            // model before that child is given the same channel.
            ViewExecutorModule.SetChannel(_channel);
            var me = ViewExecutorModule.Model;
            me.InputSystemStaticInput = InputSystemStaticInputViewModel.ViewExecutorModule.Model;
            InputSystemStaticInputViewModel.SetChannel(_channel);

            me.InputSystemSignalGenerator = InputSystemSignalGeneratorViewModel.ViewExecutorModule.Model;
            InputSystemSignalGeneratorViewModel.SetChannel(_channel);

            me.InputSystemAnalogInput = InputSystemAnalogInputViewModel.ViewExecutorModule.Model;
            InputSystemAnalogInputViewModel.SetChannel(_channel);

            me.InputSystemArbitraryVector = InputSystemArbitraryVectorViewModel.ViewExecutorModule.Model;
            InputSystemArbitraryVectorViewModel.SetChannel(_channel);

            // The XPR executor is marked as embedded before its platform is post-constructed
            // again. Its model is read only afterwards.
            XprInputSignalViewModel.ViewExecutorModule.IsFromOtherWidget();
            XprInputSignalViewModel.ViewExecutorPlatform.PostConstructor();
            me.XprInputSignal = XprInputSignalViewModel.ViewExecutorModule.Model;

            // Called last, once the model tree is complete.
            base.PostConstructor();
        }

        /// <summary>
        /// One device query sets both the unknown-device flag and the panel visibility, so an
        /// unknown device opens the configuration at once. The loading work runs on a task that is
        /// not awaited, so this method returns before it finishes.
        /// </summary>
        public override void PostRegistration()
        {
            IsConfigurationVisible= IsUnknownDevice = ViewExecutorModule.IsUnknownDevice();
            ViewExecutorModule.SetIsConfigurationVisible(IsConfigurationVisible);
            IsLoading = true;
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    // The device is queried again here instead of reusing the value read above.
                    // Limits are read only for known devices, with the current range first and
                    // then the diopter range.
                    if (!ViewExecutorModule.IsUnknownDevice())
                    {
                        ViewExecutorModule.SetIsUnknownXpr(false);
                        SetMinAndMaxCurrent();
                        await SetMinMaxDiopter();
                    }
                    // Device values are read before any child registers, in the order below. The
                    // arbitrary vector child is skipped for ECC devices.
                    await ViewExecutorModule.GetValuesFromDevice();
                    InputSystemStaticInputViewModel.PostRegistration();
                    InputSystemSignalGeneratorViewModel.PostRegistration();
                    InputSystemAnalogInputViewModel.PostRegistration();
                    if (!ViewExecutorModule.IsEcc())
                    {
                        InputSystemArbitraryVectorViewModel.PostRegistration();
                    }
                }
                catch
                {
                    // Any exception stops the sequence without a message, and the remaining
                    // children are left unregistered. The finally block still clears the loading
                    // flag.
                    return;
                }
                finally
                {
                    IsLoading = false;
                }
            });
        }
        private bool _isLoading;

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }
        /// <summary>
        /// The displayed values are rounded, but the children get the unrounded ones. For example,
        /// 2.34567 shows as 2.346 while the children receive 2.34567.
        /// </summary>
        private async Task SetMinMaxDiopter()
        {
            var (minDiopter, maxDiopter) = await ViewExecutorModule.GetMinMaxDiopter();
            MinimumDiopter = Math.Round(minDiopter, 3);
            MaximumDiopter = Math.Round(maxDiopter, 3);
            SetMinMaxFocalPowerForWidgets(minDiopter, maxDiopter);
        }

        /// <summary>
        /// The static input child gets no diopter limits here. The arbitrary vector child is given
        /// them through its own SetMinAndMaxDiopter method.
        /// </summary>
        private void SetMinMaxFocalPowerForWidgets(double minDiopter, double maxDiopter)
        {
            InputSystemSignalGeneratorViewModel.SetMinAndMaxFocalPower(minDiopter, maxDiopter);
            InputSystemAnalogInputViewModel.SetMinAndMaxFocalPower(minDiopter, maxDiopter);
            InputSystemArbitraryVectorViewModel.SetMinAndMaxDiopter(minDiopter, maxDiopter);
        }
        

        public bool IsConfigurationVisible
        {
            get => _isConfigurationVisible;
            set => SetProperty(ref _isConfigurationVisible, value);
        }

        /// <summary>
        /// Only forwards to all five children. This widget's own state is left as it is, so
        /// reopening restores nothing locally.
        /// </summary>
        public override void PostCloseWidget()
        {
            InputSystemStaticInputViewModel.PostCloseWidget();
            InputSystemSignalGeneratorViewModel.PostCloseWidget();
            InputSystemAnalogInputViewModel.PostCloseWidget();
            InputSystemArbitraryVectorViewModel.PostCloseWidget();
            XprInputSignalViewModel.PostCloseWidget();
        }

        public override void PostReopenWidget()
        {
            InputSystemStaticInputViewModel.PostReopenWidget();
            InputSystemSignalGeneratorViewModel.PostReopenWidget();
            InputSystemAnalogInputViewModel.PostReopenWidget();
            InputSystemArbitraryVectorViewModel.PostReopenWidget();
            XprInputSignalViewModel.PostReopenWidget();
        }

        /// <summary>
        /// The fields are written without SetProperty, so the current fields in the view are not
        /// refreshed here, only the four input-system children. XPR receives no current limits.
        /// </summary>
        private void SetMinAndMaxCurrent()
        {
            var (minCurrent, maxCurrent) = ViewExecutorModule.GetMinMaxCurrent();
            _minimumCurrent = minCurrent;
            _maximumCurrent = maxCurrent;
            SetMinMaxCurrentForWidgets(minCurrent, maxCurrent);
        }

        private void SetMinMaxCurrentForWidgets(double minCurrent, double maxCurrent)
        {
            InputSystemStaticInputViewModel.SetMinAndMaxCurrent(minCurrent, maxCurrent);
            InputSystemSignalGeneratorViewModel.SetMinAndMaxCurrent(minCurrent, maxCurrent);
            InputSystemAnalogInputViewModel.SetMinAndMaxCurrent(minCurrent, maxCurrent);
            InputSystemArbitraryVectorViewModel.SetMinAndMaxCurrent(minCurrent, maxCurrent);
        }

        /// <summary>
        /// A null model is ignored. Signals is set before SelectedSignal so the new list is there
        /// when the selection changes, and a changed selection calls back into the executor. The
        /// other three flags are compared before being set, so unchanged values raise no
        /// notifications.
        /// </summary>
        public override void OnViewExecutorChange(InputSignalModel model)
        {
            if (model == null)
            {
                return;
            }
            Signals = model.InputSystemTypes;
            SelectedSignal = model.SelectedInputSystem;
            if (IsStartButtonVisibleAndEnabled != !model.IsRealTime)
            {
                IsStartButtonVisibleAndEnabled = !model.IsRealTime;
            }
            if (IsUnknownDevice != model.IsUnknownDevice)
            {
                IsUnknownDevice = model.IsUnknownDevice;
            }
            if (IsConfigurationVisible != model.IsConfigurationVisible)
            {
                IsConfigurationVisible = model.IsConfigurationVisible;
            }

        }
    }
}
