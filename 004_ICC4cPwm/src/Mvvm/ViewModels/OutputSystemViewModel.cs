/*
 * Edits four output-stage limits (current limit, average limit period, average limit sum and
 * cooldown period), plus the real-time and output-disabled flags. Each limit is a FloatDataModel
 * read by three string properties. The Text property only stores and validates. The plain property
 * also requests an asynchronous device write when the value changes and is a number. The State
 * property writes only into the executor's state. Focus-lost commands commit one limit to state
 * and then to the device. WriteValuesToDevice commits all four at once, but only if every field is
 * valid. Model updates are copied in through the Text properties and fields, so they do not
 * trigger device writes.
 */
using System;
using System.Windows.Input;
using GeneralModuleUi.Dto;
using Prism.Commands;
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Mvvm.ViewExecutors;
using ICC_4c_Pwm.Resources;
using GeneralModuleUi.Mvvm.Module.ViewModel;

namespace ICC_4c_Pwm.Mvvm.ViewModels
{
    public class OutputSystemViewModel : AbstractWidgetRealTimeSliderViewModel<IOutputSystemViewExecutor, OutputSystemModel, OutputSystemViewModel>
    {
        /// <summary>
        /// Mirrors IsRealTimeInputEnabled and is passed to every single-value device write and to
        /// ToggleOutputDisabled from the OutputDisabled setter.
        /// </summary>
        private bool _isRealTime;
        private bool _outputDisabled;

        /// <summary>
        /// Each limit has one backing value shared by its Text, plain and State properties; a write
        /// through any of them changes what the others return.
        /// </summary>
        private FloatDataModel _currentLimit = new FloatDataModel(0);
        private FloatDataModel _averageLimitPeriod = new FloatDataModel(0);
        private FloatDataModel _averageLimitSum = new FloatDataModel(0);
        private FloatDataModel _cooldownPeriod = new FloatDataModel(0);

        public ICommand CurrentLimitFocusLostCommand { get; set; }
        public ICommand AverageLimitPeriodFocusLostCommand { get; set; }
        public ICommand AverageLimitSumFocusLostCommand { get; set; }
        public ICommand CooldownPeriodFocusLostCommand { get; set; }
        /// <summary>
        /// All five commands are created in the constructor and have no can-execute condition.
        /// </summary>
        public ICommand WriteValuesToDeviceCommand { get; set; }

        public OutputSystemViewModel()
        {
            CurrentLimitFocusLostCommand = new DelegateCommand(CurrentLimitFocusLost);
            AverageLimitPeriodFocusLostCommand = new DelegateCommand(AverageLimitPeriodFocusLost);
            AverageLimitSumFocusLostCommand = new DelegateCommand(AverageLimitSumFocusLost);
            CooldownPeriodFocusLostCommand = new DelegateCommand(CooldownPeriodFocusLost);
            WriteValuesToDeviceCommand = new DelegateCommand(WriteValuesToDevice);
        }

        /// <summary>
        /// Commits to state first, then asks for an asynchronous device write with the real-time
        /// flag and the validity of all four fields. An invalid sibling field therefore marks this
        /// write as invalid too.
        /// </summary>
        private void CooldownPeriodFocusLost()
        {
            ViewExecutorModule.ChangeValueInState(EOutputSignalLinearOutputStage.CooldownPeriod, _cooldownPeriod.Value);
            ViewExecutorModule.ChangeValueInDeviceAsync(EOutputSignalLinearOutputStage.CooldownPeriod, _cooldownPeriod.Value, _isRealTime, IsValid());
        }

        /// <summary>
        /// Same state-then-device commit as CooldownPeriodFocusLost, for the average limit sum.
        /// </summary>
        private void AverageLimitSumFocusLost()
        {
            ViewExecutorModule.ChangeValueInState(EOutputSignalLinearOutputStage.AverageLimitSum, _averageLimitSum.Value);
            ViewExecutorModule.ChangeValueInDeviceAsync(EOutputSignalLinearOutputStage.AverageLimitSum, _averageLimitSum.Value, _isRealTime, IsValid());
        }

        /// <summary>
        /// Same state-then-device commit, for the average limit period.
        /// </summary>
        private void AverageLimitPeriodFocusLost()
        {
            ViewExecutorModule.ChangeValueInState(EOutputSignalLinearOutputStage.AverageLimitPeriod, _averageLimitPeriod.Value);
            ViewExecutorModule.ChangeValueInDeviceAsync(EOutputSignalLinearOutputStage.AverageLimitPeriod, _averageLimitPeriod.Value, _isRealTime, IsValid());
        }

        /// <summary>
        /// Same state-then-device commit, for the current limit.
        /// </summary>
        private void CurrentLimitFocusLost()
        {
            ViewExecutorModule.ChangeValueInState(EOutputSignalLinearOutputStage.CurrentLimit, _currentLimit.Value);
            ViewExecutorModule.ChangeValueInDeviceAsync(EOutputSignalLinearOutputStage.CurrentLimit, _currentLimit.Value, _isRealTime, IsValid());
        }

        /// <summary>
        /// Does nothing unless all four fields pass; a current limit of 2100 blocks all four
        /// writes. It writes the limits in a fixed order, then re-sends the output-disabled flag
        /// with true as the second argument regardless of _isRealTime.
        /// </summary>
        public void WriteValuesToDevice()
        {
            if (IsValid())
            {
                ViewExecutorModule.ChangeValueInDeviceAndState(EOutputSignalLinearOutputStage.CurrentLimit, _currentLimit.Value);
                ViewExecutorModule.ChangeValueInDeviceAndState(EOutputSignalLinearOutputStage.AverageLimitPeriod, _averageLimitPeriod.Value);
                ViewExecutorModule.ChangeValueInDeviceAndState(EOutputSignalLinearOutputStage.AverageLimitSum, _averageLimitSum.Value);
                ViewExecutorModule.ChangeValueInDeviceAndState(EOutputSignalLinearOutputStage.CooldownPeriod, _cooldownPeriod.Value);
                ViewExecutorModule.ToggleOutputDisabled(_outputDisabled, true);
            }
        }

        public override void PostRegistration()
        {
            // Only a one-shot read; no periodic updating is started here.
            ViewExecutorModule.GetValuesFromDevice();
        }

        protected override void AddValidationRules()
        {
            // Each range is checked on the parsed float of its text field, and the property names
            // here are the keys that IsValid looks up.
            Rules.AddRange(nameof(CurrentLimitText), Localization.OutputSignal_LinearOutputStage_Validation_CurrentLimit, 0, 2078.714,
                x => x._currentLimit.Value, true);
            Rules.AddRange(nameof(AverageLimitPeriodText), Localization.OutputSignal_LinearOutputStage_Validation_AverageLimitPeriod, 0, 10,
                x => x._averageLimitPeriod.Value, true);
            Rules.AddRange(nameof(AverageLimitSumText), Localization.OutputSignal_LinearOutputStage_Validation_AverageLimitSum, 0, 700,
                x => x._averageLimitSum.Value, true);
            Rules.AddRange(nameof(CooldownPeriodText), Localization.OutputSignal_LinearOutputStage_Validation_CooldownPeriod, 0, 600,
                x => x._cooldownPeriod.Value, true);
        }

        public bool IsRealTimeInputEnabled
        {
            get { return _isRealTime; }
            set
            {
                if (SetProperty(ref _isRealTime, value))
                {
                    ViewExecutorModule.SetIsRealTimeEnabled(value);
                }
            }
        }

        public string CurrentLimitText
        {
            get { return _currentLimit.Representation; }
            set { SetProperty(ref _currentLimit, value); }
        }

        public string AverageLimitPeriodText
        {
            get { return _averageLimitPeriod.Representation; }
            set { SetProperty(ref _averageLimitPeriod, value); }
        }

        public string AverageLimitSumText
        {
            get { return _averageLimitSum.Representation; }
            set { SetProperty(ref _averageLimitSum, value); }
        }

        public string CooldownPeriodText
        {
            get { return _cooldownPeriod.Representation; }
            set { SetProperty(ref _cooldownPeriod, value); }
        }

        /// <summary>
        /// True only if all four fields pass, so one failing field makes every device write from
        /// this class report invalid.
        /// </summary>
        private bool IsValid() => IsValid(nameof(CurrentLimitText), nameof(AverageLimitPeriodText),
            nameof(AverageLimitSumText), nameof(CooldownPeriodText));

        /// <summary>
        /// A user change is forwarded with the current real-time flag; OnViewExecutorChange assigns
        /// the field directly instead of going through this setter.
        /// </summary>
        public bool OutputDisabled
        {
            get => _outputDisabled;
            set
            {
                if (SetProperty(ref _outputDisabled, value))
                {
                    ViewExecutorModule.ToggleOutputDisabled(value, _isRealTime);
                }
            }
        }

        public string CurrentLimit
        {
            get { return _currentLimit.Representation; }
            set
            {
                // Forwards only when the stored value actually changed and is a number; a NaN
                // value is kept but not sent. The device write is wrapped in a callback handed to
                // SetWhenAvailable instead of being called directly.
                if (SetProperty(ref _currentLimit, value) && !float.IsNaN(_currentLimit.Value))
                {
                    SetWhenAvailable(_currentLimit, () =>
                    {
                        ViewExecutorModule.ChangeValueInDeviceAsync(EOutputSignalLinearOutputStage.CurrentLimit, _currentLimit.Value, _isRealTime, IsValid());
                    });
                }
            }
        }

        public string AverageLimitPeriod
        {
            get { return _averageLimitPeriod.Representation; }
            set
            {
                // Same change-and-not-NaN gate and SetWhenAvailable wrapping as CurrentLimit, for
                // the average limit period.
                if (SetProperty(ref _averageLimitPeriod, value) && !float.IsNaN(_averageLimitPeriod.Value))
                {
                    SetWhenAvailable(_averageLimitPeriod, () =>
                    {
                        ViewExecutorModule.ChangeValueInDeviceAsync(EOutputSignalLinearOutputStage.AverageLimitPeriod, _averageLimitPeriod.Value, _isRealTime, IsValid());
                    });
                }
            }
        }

        public string AverageLimitSum
        {
            get { return _averageLimitSum.Representation; }
            set
            {
                // Same pattern as CurrentLimit, for the average limit sum.
                if (SetProperty(ref _averageLimitSum, value) && !float.IsNaN(_averageLimitSum.Value))
                {
                    SetWhenAvailable(_averageLimitSum, () =>
                    {
                        ViewExecutorModule.ChangeValueInDeviceAsync(EOutputSignalLinearOutputStage.AverageLimitSum, _averageLimitSum.Value, _isRealTime, IsValid());
                    });
                }
            }
        }

        public string CooldownPeriod
        {
            get { return _cooldownPeriod.Representation; }
            set
            {
                // Same pattern as CurrentLimit, for the cooldown period.
                if (SetProperty(ref _cooldownPeriod, value) && !float.IsNaN(_cooldownPeriod.Value))
                {
                    SetWhenAvailable(_cooldownPeriod, () =>
                    {
                        ViewExecutorModule.ChangeValueInDeviceAsync(EOutputSignalLinearOutputStage.CooldownPeriod, _cooldownPeriod.Value, _isRealTime, IsValid());
                    });
                }
            }
        }

        public string CurrentLimitState
        {
            get { return _currentLimit.Representation; }
            set
            {
                // Writes to the executor's state only, never to the device, through
                // SetPropertyIfStable on the shared backing value.
                SetPropertyIfStable(_currentLimit, () =>
                    {
                        ViewExecutorModule.ChangeValueInState(EOutputSignalLinearOutputStage.CurrentLimit, _currentLimit.Value);
                    });
            }
        }

        public string AverageLimitPeriodState
        {
            get { return _averageLimitPeriod.Representation; }
            set
            { 
                // State-only write, as in CurrentLimitState, for the average limit period.
                SetPropertyIfStable(_averageLimitPeriod, 
                    () => { ViewExecutorModule.ChangeValueInState(EOutputSignalLinearOutputStage.AverageLimitPeriod, _averageLimitPeriod.Value); });
            }
        }

        public string AverageLimitSumState
        {
            get { return _averageLimitSum.Representation; }
            set
            {
                // State-only write for the average limit sum.
                SetPropertyIfStable(_averageLimitSum, () =>
                {
                    ViewExecutorModule.ChangeValueInState(EOutputSignalLinearOutputStage.AverageLimitSum, _averageLimitSum.Value);
                });
            }
        }

        public string CooldownPeriodState
        {
            get { return _cooldownPeriod.Representation; }
            set
            {
                // State-only write for the cooldown period.
                SetPropertyIfStable(_cooldownPeriod,
                    () => { ViewExecutorModule.ChangeValueInState(EOutputSignalLinearOutputStage.CooldownPeriod, _cooldownPeriod.Value); });
            }
        }

        /// <summary>
        /// Ignores a null model. Limits are copied through the Text properties, whose setters have
        /// no device side effects, and only when they differ by more than 0.0001. A shown 5 against
        /// a model 5.00005 stays; against 5.1 it is replaced by the current-culture text of 5.1.
        /// </summary>
        public override void OnViewExecutorChange(OutputSystemModel model)
        {
            if (model == null)
                return;

            // The model's values are shown without being written back to the device.
            if (OutputDisabled != model.OutputDisabled)
                SetProperty(ref _outputDisabled, model.OutputDisabled, nameof(OutputDisabled));

            if (Math.Abs(_currentLimit.Value - model.CurrentLimit) > 0.0001)
                CurrentLimitText = model.CurrentLimit.ToString(System.Globalization.CultureInfo.CurrentCulture);
            if (Math.Abs(_averageLimitPeriod.Value - model.AverageLimitPeriod) > 0.0001)
                AverageLimitPeriodText = model.AverageLimitPeriod.ToString(System.Globalization.CultureInfo.CurrentCulture);
            if (Math.Abs(_averageLimitSum.Value - model.AverageLimitSum) > 0.0001)
                AverageLimitSumText = model.AverageLimitSum.ToString(System.Globalization.CultureInfo.CurrentCulture);
            if (Math.Abs(_cooldownPeriod.Value - model.CooldownPeriod) > 0.0001)
                CooldownPeriodText = model.CooldownPeriod.ToString(System.Globalization.CultureInfo.CurrentCulture);

            // Unlike OutputDisabled, this goes through the property, so a change from the model is
            // also passed on to SetIsRealTimeEnabled.
            if (_isRealTime != model.IsRealTimeInputEnabled)
                IsRealTimeInputEnabled = model.IsRealTimeInputEnabled;
        }
    }
}
