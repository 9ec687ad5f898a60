/*
 * Backs the static-input widget of a lens input system, where the user sets either a current
 * within a min/max range or a focal power handled by a linked InputSystemFocalPowerViewModel.
 * SelectedOption switches between the two modes, toggling IsCurrent and IsFocalPower and reading
 * the matching value from the device. Current values arrive through StaticValue, the plus and
 * minus commands, or focus loss, and each path rounds to CurrentStepSize within the range before
 * forwarding to the view executor. Executor model changes come back through OnViewExecutorChange,
 * which updates the displayed value, mode and step size without writing to the device.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using GeneralModuleUi.Mvvm.Platform;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Dtos;
using Prism.Commands;
using Unity;

namespace ICC_4c_Pwm.Mvvm.ViewModels.Lenses
{
    public class InputSystemStaticInputViewModel : AbstractCurrentStepViewModel<IInputSystemStaticInputViewExecutor, InputSystemStaticInputModel, InputSystemStaticInputViewModel>
    {
        [Dependency]
        public InputSystemFocalPowerViewModel InputSystemFocalPowerViewModel { get; set; }
        
        /// <summary>
        /// These ±300 defaults hold until SetMinAndMaxCurrent supplies limits, and validation and
        /// every rounding call read these fields.
        /// </summary>
        private double _maxCurrent = 300;
        private double _minCurrent = -300;
        private bool _isCurrent;
        private FloatDataModel _staticValue = new FloatDataModel(0);
        
        private bool _isFocalPower;
        private bool _isFocalPowerEnabled;

        private int _selectedOption = -1;
        private double _currentStepSize;

        public InputSystemStaticInputViewModel()
        {
            StaticValueFocusLostCommand = new DelegateCommand(StaticValueFocusLost);
            PlusButtonCommand = new DelegateCommand(IncreaseStaticValue);
            MinusButtonCommand = new DelegateCommand(DecreaseStaticValue);
        }

        public ICommand StaticValueFocusLostCommand { get; }
        
        public ICommand PlusButtonCommand { get; }
        
        public ICommand MinusButtonCommand { get; }

        public bool IsFocalPowerEnabled
        {
            get { return _isFocalPowerEnabled; }
            set { SetProperty(ref _isFocalPowerEnabled, value); }
        }

        public void DecreaseStaticValue()
        {
            // Goes through the StaticValue setter, so the result is rounded, clamped and sent to
            // the device; for example, 10 with step 0.5 becomes "9.5" before rounding.
            StaticValue = (_staticValue.Value - CurrentStepSize).ToString(CultureInfo.InvariantCulture);
        }

        public void IncreaseStaticValue()
        {
            StaticValue = (_staticValue.Value + CurrentStepSize).ToString(CultureInfo.InvariantCulture);
        }
        
        private void StaticValueFocusLost()
        {
            // Unlike the StaticValue setter, this commits the rounded value to both the executor
            // state and the device whether or not it changed.
            float roundedValue = RoundToStepSize(_staticValue.Value, CurrentStepSize, _minCurrent, _maxCurrent);
            ViewExecutorModule.ChangeValueInState(roundedValue);
            ViewExecutorModule.ChangeValueInDeviceAsync(roundedValue, IsValid(), false);
        }
        
        public double StaticValueUnitTypeMin
        {
            get { return _minCurrent; }
            set { SetProperty(ref _minCurrent, value); }
        }

        public double StaticValueUnitTypeMax
        {
            get { return _maxCurrent; }
            set { SetProperty(ref _maxCurrent, value); }
        }

        public int SelectedOption
        {
            get => _selectedOption;
            set => SetSelectedUnitType(value);
        }

        private void SetSelectedUnitType(int value)
        {
            // The device read below runs even when the option is unchanged, so re-selecting
            // Current, as SetMinAndMaxCurrent does, refreshes the current from the device; only
            // the executor notification depends on an actual change.
            bool propertyChanged = SetProperty(ref _selectedOption, value);
            // Values matching neither case leave visibility unchanged and read nothing from the
            // device.
            switch ((EICC4cPwmUnitType)value)
            {
                case EICC4cPwmUnitType.Current:
                    SetVisibility(true, false);
                    ViewExecutorModule.ReadCurrentFromDevice();
                    break;
                case EICC4cPwmUnitType.FocalPower:
                    SetVisibility(false, true);
                    InputSystemFocalPowerViewModel.ReadValue();
                    break;
            }
            
            if (propertyChanged)
            {
                ViewExecutorModule.SelectionChanged((EICC4cPwmUnitType)_selectedOption);
            }
        }

        private void SetVisibility(bool isCurrent, bool isFocalPower)
        {
            IsCurrent = isCurrent;
            IsFocalPower = isFocalPower;
        }
        
        public bool IsCurrent
        {
            get { return _isCurrent; }
            set { SetProperty(ref _isCurrent, value); }
        }
        
        public bool IsFocalPower
        {
            get { return _isFocalPower; }
            set { SetProperty(ref _isFocalPower, value); }
        }

        public string StaticValueText
        {
            get => _staticValue.Representation;
            set => SetProperty(ref _staticValue, value);
        }
        
        public string StaticValue
        {
            get => _staticValue.Representation;
            set
            {
                // Input is parsed with the invariant culture but stored formatted with the current
                // culture; text that is not a number makes double.Parse throw before anything is
                // stored.
                float roundedValue = RoundToStepSize((float)double.Parse(value, CultureInfo.InvariantCulture), CurrentStepSize, _minCurrent, _maxCurrent);
                if (SetProperty(ref _staticValue, roundedValue.ToString(CultureInfo.CurrentCulture)))
                {
                    // Only a changed, non-NaN value is sent to the device, through
                    // SetWhenAvailable in the base class.
                    if (!double.IsNaN(_staticValue.Value))
                    {
                        SetWhenAvailable(_staticValue, () => { ViewExecutorModule.ChangeValueInDeviceAsync(_staticValue.Value, IsValid(), false); });
                    }
                }
            }
        }

        public string StaticValueState
        {
            get => _staticValue.Representation;
            // Updates only the executor's state, not the device, through the base class's
            // SetPropertyIfStable.
            set => SetPropertyIfStable(_staticValue, () =>
            {
                ViewExecutorModule.ChangeValueInState(_staticValue.Value);
            });
        }

        protected override void AddValidationRules()
        {

            // The min and max are supplied as callbacks, so validation uses the range in force
            // when the check runs rather than the values at registration.
            Rules.AddRange(nameof(StaticValueText), Localization.InputSignal_StaticValue_Validation_StaticValue,
                GetStaicValueMin,
                GetStaicValueMax,
                x => x._staticValue.Value,
                true,
                true);
        }

        private double GetStaicValueMax(InputSystemStaticInputViewModel instance)
        {
            return _maxCurrent;
        }
        
        private double GetStaicValueMin(InputSystemStaticInputViewModel instance)
        {
            return _minCurrent;
        }

        public override void OnViewExecutorChange(InputSystemStaticInputModel model)
        {
            if (model == null)
            {
                return;
            }
            
            // The value is shown without being written back to the device.
            if (Math.Abs(_staticValue.Value - model.StaticValue) > 0.0001)
            {
                StaticValueText = model.StaticValue.ToString(CultureInfo.CurrentCulture);
            }
            
            // The mode is applied before the step size, and a step change below calls
            // RoundMinMaxValues, which in turn re-selects Current.
            if (SelectedOption != (int)model.SelectedOption)
            {
                SelectedOption = (int)model.SelectedOption;
            }
            
            // The 0.0001 tolerance keeps tiny float differences from re-triggering range rounding
            // on every model update.
            if (Math.Abs(CurrentStepSize - model.MinimumCurrentStep) > 0.0001)
            {
                CurrentStepSize = model.MinimumCurrentStep;
                RoundMinMaxValues();
            }
        }

        public override void PostConstructor()
        {
            // The container has set up the focal power executor and view model first, so its model
            // exists before it is linked into this model and the base setup runs.
            var model = (InputSystemStaticInputModel)ViewExecutorPlatform.MvvmModel;
            
            // Links the focal power model into this model before base setup, so the executor's
            // model can reach it.
            model.InputSystemFocalPowerModel = (InputSystemFocalPowerModel)InputSystemFocalPowerViewModel.ViewExecutorPlatform.MvvmModel;

            base.PostConstructor();
        }
        
        public override void PostRegistration()
        {
            // Focal power is enabled, and its view model's registration run, only on a known
            // device that is not Xpr.
            if (!ViewExecutorModule.IsUnknownDevice() && !ViewExecutorModule.IsXpr())
            {
                IsFocalPowerEnabled = true;
                InputSystemFocalPowerViewModel.PostRegistration();
            }

            // Blocks the caller until the initial device read task completes.
            ViewExecutorModule.ReadValuesFromDevice().Wait();
        }

        private void RoundMinMaxValues()
        {
            // Rounds both bounds to the step within the current range, then SetMinAndMaxCurrent
            // forces Current mode and re-reads the current.
            SetMinAndMaxCurrent(RoundToStepSize((float)_minCurrent, CurrentStepSize, _minCurrent, _maxCurrent), RoundToStepSize((float)_maxCurrent, CurrentStepSize, _minCurrent, _maxCurrent));
        }

        public double CurrentStepSize
        {
            get { return _currentStepSize; }
            set
            {
                SetProperty(ref _currentStepSize, value);
            }
        }

        public override void PostCloseWidget()
        {
            if (!ViewExecutorModule.IsUnknownDevice())
            {
                InputSystemFocalPowerViewModel.PostCloseWidget();
            }
        }
        
        public override void PostReopenWidget()
        {
            if (!ViewExecutorModule.IsUnknownDevice())
            {
                InputSystemFocalPowerViewModel.PostReopenWidget();
            }
        }
        
        public void SetMinAndMaxCurrent(double minCurrent, double maxCurrent)
        {
            // Assigns the fields directly, then selects Current, which shows the current controls
            // and reads the current from the device.
            _minCurrent = minCurrent;
            _maxCurrent = maxCurrent;
            SetSelectedUnitType((int)EICC4cPwmUnitType.Current);
        }

        public void WriteValuesToDevice()
        {
            // SetVisibility sets the two flags opposite to each other, so after a mode is chosen
            // through it only that mode's values are written.
            if (IsCurrent)
            {
                ViewExecutorModule.SetValuesToDevice();
            }
            if (IsFocalPower)
            {
                InputSystemFocalPowerViewModel.WriteValuesToDevice();
            }
        }

        public IWidgetViewModel GetFocalPowerViewModel()
        {
            return InputSystemFocalPowerViewModel;
        }

        public void SetChannel(EIcc4CInputSystemChannel channel)
        {
            // The channel goes to both the executor and the focal power view model so both target
            // the same device channel.
            ViewExecutorModule.SetChannel(channel);
            InputSystemFocalPowerViewModel.SetChannel(channel);
        }
    }
}
