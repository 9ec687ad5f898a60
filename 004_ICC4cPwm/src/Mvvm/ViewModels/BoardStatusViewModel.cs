/*
 * Shows live board readings and lets the user edit a front-end voltage and four per-channel
 * device-detect overrides. Readings flow one way, from the model into the view, in
 * OnViewExecutorChange. The editable values are overwritten from the model only while slider
 * editing is enabled. They go back to the device only through SetValuesInDeviceCommand. The
 * front-end voltage is one FloatDataModel exposed by three string properties: a validated text
 * field, a field refreshed from the model, and a field that writes into the executor's state. The
 * widget lifecycle first does a one-shot read, then starts periodic updating; closing stops the
 * updating and reopening restarts it.
 */
using System;
using System.Windows.Input;
using Prism.Commands;
using GeneralModuleUi.Dto;
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Mvvm.ViewExecutors;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using ICC_4c_Pwm.Resources;

namespace ICC_4c_Pwm.Mvvm.ViewModels
{
    public class BoardStatusViewModel : AbstractWidgetRealTimeSliderViewModel<IBoardStatusViewExecutor, BoardStatusModel, BoardStatusViewModel>
    {
        /// <summary>
        /// Single backing value behind FrontEndVoltageText, FrontEndVoltage and
        /// FrontEndVoltageState; all three getters return its Representation, so a write through
        /// any of them is what the others then read.
        /// </summary>
        private FloatDataModel _frontEndVoltage = new FloatDataModel(0);

        /// <summary>
        /// Readings are only mirrored from the model in OnViewExecutorChange; nothing in this class
        /// sends them back to the device.
        /// </summary>
        private float _readingInputVoltage;
        private float _readingInputCurrent;
        private float _readingFeVoltage;
        private int _mcuLoad;
        /// <summary>
        /// Per-channel override flags; they are sent only by SetValuesInDeviceCommand and are
        /// replaced from the model while slider editing is enabled.
        /// </summary>
        private bool _deviceDetectCh0;
        private bool _deviceDetectCh2;
        private bool _deviceDetectCh1;
        private bool _deviceDetectCh3;

        public BoardStatusViewModel()
        {
            // Sends the front-end voltage together with whether FrontEndVoltageText currently
            // passes its rule, then the four detect flags in channel order 0 to 3; the command has
            // no can-execute check, so an invalid value still reaches the executor, flagged as
            // invalid.
            SetValuesInDeviceCommand =
                new DelegateCommand(() =>
                {
                    ViewExecutorModule.SetFrontEndVoltageInDevice(_frontEndVoltage.Value, IsValid(nameof(FrontEndVoltageText)));
                    ViewExecutorModule.SetDeviceDetectOverride(_deviceDetectCh0, _deviceDetectCh1, _deviceDetectCh2,
                        _deviceDetectCh3);
                });
        }

        public float ReadingInputVoltage
        {
            get { return _readingInputVoltage; }
            set { SetProperty(ref _readingInputVoltage, value); }
        }

        public float ReadingInputCurrent
        {
            get { return _readingInputCurrent; }
            set { SetProperty(ref _readingInputCurrent, value); }
        }

        public float ReadingFeVoltage
        {
            get { return _readingFeVoltage; }
            set { SetProperty(ref _readingFeVoltage, value); }
        }

        public int McuLoad
        {
            get { return _mcuLoad; }
            set { SetProperty(ref _mcuLoad, value); }
        }

        public string FrontEndVoltageText
        {
            get { return _frontEndVoltage.Representation; }
            set { SetProperty(ref _frontEndVoltage, value); }
        }

        protected override void AddValidationRules()
        {
            // The range 7 to 18 is checked against the parsed float, not the text; for example
            // "20" parses to 20, fails, and reaches SetFrontEndVoltageInDevice with a false
            // validity flag.
            Rules.AddRange(nameof(FrontEndVoltageText), Localization.InputSignal_BoardStatus_Validation_FrontEndVoltage,
                7, 18,
                x => x._frontEndVoltage.Value, true);
        }

        public string FrontEndVoltage
        {
            get { return _frontEndVoltage.Representation; }
            set
            {
                SetProperty(ref _frontEndVoltage, value);
            }
        }

        public string FrontEndVoltageState
        {
            get { return _frontEndVoltage.Representation; }
            set
            {
                // Writes only to the executor's state, never to the device, and only through
                // SetPropertyIfStable on the shared backing value.
                SetPropertyIfStable(_frontEndVoltage,
                    () => { ViewExecutorModule.SetFrontEndVoltageInState(_frontEndVoltage.Value); });
            }
        }

        public ICommand SetValuesInDeviceCommand { get; }

        public bool DeviceDetectCh0
        {
            get { return _deviceDetectCh0; }
            set { SetProperty(ref _deviceDetectCh0, value); }
        }

        public bool DeviceDetectCh1
        {
            get { return _deviceDetectCh1; }
            set { SetProperty(ref _deviceDetectCh1, value); }
        }

        public bool DeviceDetectCh2
        {
            get { return _deviceDetectCh2; }
            set { SetProperty(ref _deviceDetectCh2, value); }
        }

        public bool DeviceDetectCh3
        {
            get { return _deviceDetectCh3; }
            set { SetProperty(ref _deviceDetectCh3, value); }
        }

        /// <summary>
        /// Ignores a null model. The load is compared exactly, while floats are copied only when
        /// they differ by more than 0.0001; a shown 12.0 against a model 12.00003 raises no change
        /// notification.
        /// </summary>
        public override void OnViewExecutorChange(BoardStatusModel model)
        {
            if (model == null)
                return;

            /* Update values from Device (using state-handler) */
            if (McuLoad != model.McuLoad)
                McuLoad = model.McuLoad;
            if (Math.Abs(ReadingInputVoltage - model.ReadingInputVoltage) > 0.0001)
                ReadingInputVoltage = model.ReadingInputVoltage;
            if (Math.Abs(ReadingInputCurrent - model.ReadingInputCurrent) > 0.0001)
                ReadingInputCurrent = model.ReadingInputCurrent;
            if (Math.Abs(ReadingFeVoltage - model.ReadingFeVoltage) > 0.0001)
                ReadingFeVoltage = model.ReadingFeVoltage;

            // When slider editing is disabled, the editable voltage text is left as the user typed
            // it.
            if (model.IsEditingSlidersEnabled)
            {
                // Formatted with the current culture; under a comma-decimal culture 12.5 becomes
                // "12,5".
                FrontEndVoltage = model.FrontEndVoltage.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }

            /* Update DeviceDetect checkbox values */
            if (model.IsEditingSlidersEnabled)
            {
                DeviceDetectCh0 = model.DeviceDetectCh0;
                DeviceDetectCh1 = model.DeviceDetectCh1;
                DeviceDetectCh2 = model.DeviceDetectCh2;
                DeviceDetectCh3 = model.DeviceDetectCh3;
            }
        }

        public override void PostRegistration()
        {
            // The one-shot read comes before periodic updating starts, in this order.
            ViewExecutorModule.ReadNotPeriodicValues();
            ViewExecutorModule.StartUpdatingModel();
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
