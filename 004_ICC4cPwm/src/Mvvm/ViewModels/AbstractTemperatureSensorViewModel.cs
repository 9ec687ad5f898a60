/*
 * Drives a temperature-sensor widget by copying the model's reading and threshold into bindable
 * properties and deriving the gauge limits from that threshold. Model updates arrive through
 * OnViewExecutorChange, and SetToDeviceCommand sends the threshold to the device only when it
 * passes its validation rule. PostRegistration starts periodic updates and then asks for the
 * current threshold. Closing the widget stops the updates, and reopening it restarts them.
 */
using System;
using System.Windows.Input;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Mvvm.ViewExecutors;
using ICC_4c_Pwm.Resources;
using Prism.Commands;

namespace ICC_4c_Pwm.Mvvm.ViewModels
{
    public abstract class AbstractTemperatureSensorViewModel<TViewExecutor, TModel, TViewModel> : AbstractWidgetViewModel<TViewExecutor, TModel, TViewModel>
        where TViewExecutor : IAbstractTemperatureSensorViewExecutor<TModel>
        where TModel : TemperatureSensorModel
        where TViewModel : AbstractTemperatureSensorViewModel<TViewExecutor, TModel, TViewModel>
    {
        public ICommand SetToDeviceCommand { get; set; }

        /// <summary>
        /// The value -1 stands for "no threshold received yet". OnViewExecutorChange checks for it,
        /// so the first threshold from the model is accepted even during a periodic update.
        /// </summary>
        private double _errorValue = -1;
        private double _temperature;
        private bool _isSettingsOpen;

        public AbstractTemperatureSensorViewModel()
        {
            SetToDeviceCommand = new DelegateCommand(SetThreshold);
        }

        /// <summary>
        /// The threshold is sent only when ErrorValue satisfies the range rule from
        /// AddValidationRules, which is -20 to 120.
        /// </summary>
        private void SetThreshold()
        {
            if (IsValid(nameof(ErrorValue)))
            {
                ViewExecutorModule.SetTemperatureThreshold(_errorValue);
            }
        }

        public double Temperature
        {
            get => _temperature;
            set
            {
                // Only a real change of the reading raises GaugeTemperature, which depends on it.
                if (SetProperty(ref _temperature, value))
                {
                    RaisePropertyChanged(nameof(GaugeTemperature));
                }
            }
        }

        public double GaugeTemperature => GetGaugeTemperature();

        /// <summary>
        /// Clamps the reading to the scale from -20 up to MaxValue. For example, with a threshold
        /// of 80 the MaxValue is 90, so a reading of 95 shows as 90 and a reading of -30 shows as
        /// -20.
        /// </summary>
        private double GetGaugeTemperature()
        {
            if (_temperature < -20)
            {
                return -20;
            }
            if (_temperature > MaxValue)
            {
                return MaxValue;
            }
            return _temperature;
        }

        /// <summary>
        /// The warning band starts 10 below the threshold, so a threshold of 80 gives 70.
        /// </summary>
        public double WarningValue => _errorValue - 10;

        public double ErrorValue
        {
            get => _errorValue;
            set
            {
                // The warning value, the scale maximum and the gauge clamp all depend on the
                // threshold, so each of them is raised again when it changes.
                if (SetProperty(ref _errorValue, value))
                {
                    RaisePropertyChanged(nameof(WarningValue));
                    RaisePropertyChanged(nameof(MaxValue));
                    RaisePropertyChanged(nameof(GaugeTemperature));
                }
            }
        }

        public double MaxValue => _errorValue + 10;

        protected override void AddValidationRules()
        {
            // The rule reads the backing field cast to float rather than going through the
            // property.
            Rules.AddRange(nameof(ErrorValue), Localization.DeviceTemperatureSystem_Validation_TemperatureThreshold, -20D,
                120D, (x => (float)x._errorValue));
        }

        public override void OnViewExecutorChange(TModel model)
        {
            if (model == null) return;

            // The 0.0001 tolerance keeps tiny floating-point differences from raising change
            // notifications on every update.
            if (Math.Abs(Temperature - model.Temperature) > 0.0001)
            {
                Temperature = model.Temperature;
            }

            if (Math.Abs(ErrorValue - model.TemperatureThreshold) > 0.0001)
            {
                // A periodic update does not overwrite a threshold that is already held, such as
                // one the user is editing. The device value is taken only on a non-periodic
                // update, or while the field still holds its initial -1.
                if (model.IsNotPeriodicUpdate || ErrorValue == -1)
                {
                    ErrorValue = model.TemperatureThreshold;
                }
            }

            if (IsSettingsOpen != model.IsSettingsOpen)
            {
                IsSettingsOpen = model.IsSettingsOpen;
            }
        }

        public bool IsSettingsOpen
        {
            get => _isSettingsOpen;
            set => SetProperty(ref _isSettingsOpen, value);
        }

        public override void PostRegistration()
        {
            // Periodic model updates are started before the threshold is requested.
            ViewExecutorModule.StartUpdatingModel();
            ViewExecutorModule.GetTemperatureThreshold();
        }

        public override void PostCloseWidget()
        {
            ViewExecutorModule.StopUpdatingModel();
        }

        public override void PostReopenWidget()
        {
            ViewExecutorModule.RestartUpdatingModel();
        }
    }
}
