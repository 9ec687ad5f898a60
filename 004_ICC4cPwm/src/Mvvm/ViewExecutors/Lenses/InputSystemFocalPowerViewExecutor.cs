/*
 * Drives the input focal power lens widget for one selectable input channel, covering a slider
 * value, a guaranteed temperature range and several flag limits. GetValuesFromDevice and
 * GetScrollingLimits fill the model from the controller and push it to the view.
 * PeriodicUpdateModel refreshes the red-flag limits and the output current. Writes go through
 * ChangeSpecificValueInDeviceAsync, which applies one setter and then switches the input signal
 * stage system to InputFocalPower. Several state changes set an "allowed" flag on the model only
 * for the duration of PropagateModelChange and clear it right after.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EepromDecodersModule.EepromDecoders;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC4cPwmSdk.Device;
using ICC4cPwmSdk.Dtos;
using ICC4cPwmSdk.Helps;
using Unity;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    public class InputSystemFocalPowerViewExecutor : AbstractPeriodicModelUpdateWidgetViewExecutor<InputSystemFocalPowerModel>,
        IInputSystemFocalPowerViewExecutor
    {
        [Dependency]
        public IIcc4CPwmDeviceControllerHolder ControllerHolder { private get; set; }

        public override void PostConstructor()
        {
            // These starting values stay in the model until the first read from the device.
            Model = new InputSystemFocalPowerModel(new ActionButtonContextMenuItem[0],
                0f,
                false,
                -5,
                5,
                -3.5,
                -3,
                3,
                3.5,
                -5,
                5,
                0f);
        }

        public override void ExecuteMenuItem(Int32 actionItemId)
        {
            if (actionItemId == (Int32)EActionButtonContextMenuItems.Refresh)
            {
                // Refresh reads the device only when the model does not report the XPR as unknown.
                if (!Model.IsUnknownXpr ) 
                    GetValuesFromDevice();
            }
        }

        public void ChangeValueInState(Single value)
        {
            Model.SlideValue = value;
            // The allowed flag is set just for this push and cleared straight after, so only this
            // one propagation carries it as true.
            Model.IsSliderValueChangeAllowed = true;
            PropagateModelChange(Model);
            Model.IsSliderValueChangeAllowed = false;
        }

        public void SetFocalMode()
        {
            IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            // Channel is used as an index into the controller's channel list for this product, and
            // an index past the end of that list throws.
            EChannel channel = controller.GetChannels(WidgetId.ProductProperties)[(int)Channel];
            // Writes a focal power of 0 without switching the stage system and without checking
            // real-time mode.
            controller.SetInputSignalStaticInputFocalPower(channel, 0);
        }

        public void SetToDevice()
        {
            // With the range editor open, this writes the temperature range and closes the editor.
            // Otherwise it writes the slider value. Both paths pass omitRealTime as true, so they
            // write even when real-time mode is off.
            if (Model.IsRangeUpdateVisible)
            {
                ChangeTemperatureRangeInDevice();
                Model.IsRangeUpdateVisible = false; 
                PropagateModelChange(Model);
            }
            else
            {
                ChangeValueInDeviceAsync(Model.SlideValue, true, true);
            }
         
        }

        private async Task ChangeTemperatureRangeInDevice()
        {
            // Max is written before min, and each write is followed by its own stage-system
            // switch.
            await ChangeRangeMaxInDeviceAsync(Model.TemperatureRangeMax, true, true);
            await ChangeRangeMinInDeviceAsync(Model.TemperatureRangeMin, true, true);
        }

        public void ShowRangeChange()
        {
            // Closing the editor re-reads the device, so range values that were edited but not
            // written are replaced by the device's values.
            if (Model.IsRangeUpdateVisible)
            {
                GetValuesFromDevice();
            }
            Model.IsRangeUpdateVisible = !Model.IsRangeUpdateVisible;
            PropagateModelChange(Model);
        }

        public void ChangeRangeMaxInState(Single rangeMaxValue)
        {
            Model.IsRangeMaxChangeAllowed = true;
            Model.TemperatureRangeMax= rangeMaxValue;
            PropagateModelChange(Model);
            Model.IsRangeMaxChangeAllowed = false;
        }

        public void ChangeRangeMinInState(Single rangeMinValue)
        {
            Model.IsRangeMinChangeAllowed = true;
            Model.TemperatureRangeMin = rangeMinValue;
            PropagateModelChange(Model);
            Model.IsRangeMinChangeAllowed = false;
        }

        public async Task ChangeValueInDeviceAsync(
            Single value,
            Boolean isValid,
            Boolean omitRealTime = false)
        {
            await ChangeSpecificValueInDeviceAsync(isValid,
                (controller, channel) => controller.SetInputSignalStaticInputFocalPower(channel, value),
                omitRealTime);
        }

        public async Task ChangeRangeMinInDeviceAsync(
            Single value,
            Boolean isValid,
            Boolean omitRealTime = false)
        {
            await ChangeSpecificValueInDeviceAsync(isValid,
                (controller, channel) => controller.SetGuaranteedTemperatureMin(channel, value),
                omitRealTime);
        }

        public async Task ChangeRangeMaxInDeviceAsync(
              Single value,
              Boolean isValid,
             Boolean omitRealTime = false)
        {
            await ChangeSpecificValueInDeviceAsync(isValid,
                (controller, channel) => controller.SetGuaranteedTemperatureMax(channel, value),
                omitRealTime);
        }

        [Dependency]
        public ILensEepromStructureDecoder[] EepromStructureDecoders { private get; set; }
        public (Single, Single) GetMinimumAndMaximumGuaranteedTemperatureLimits()
        {
            IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            EChannel channel = controller.GetChannels(WidgetId.ProductProperties)[(Int32)Channel];
           
            Byte[] data = controller.GetDeviceEepromBytes(channel, 0, 40);
            // Bytes are requested with arguments 0 and 40. A null result skips decoding, and
            // SingleOrDefault throws if more than one decoder claims the data.
            ILensEepromStructureDecoder decoder = data == null ? null : EepromStructureDecoders.SingleOrDefault(decode => decode.IsSupported(data));
             
            if (decoder != null)
            {
                var maximumDamageValue =
                    decoder.DecodeEepromHeader(data).SingleOrDefault(value => value.Name.Equals("Max damage temperature"));
                var minimumOperatingValue =
                    decoder.DecodeEepromHeader(data).SingleOrDefault(value => value.Name.Equals("Min operating temperature"));
                if (maximumDamageValue != null && minimumOperatingValue != null)
                {
                    // Both values are parsed from their text form and returned as (min, max). For
                    // example, fields reading -10 and 70 give (-10f, 70f). Text that is not an
                    // integer makes Parse throw.
                    Int32 maximumDamageTemperature = Int32.Parse(maximumDamageValue.GetValue().ToString());
                    Int32 minimumOperatingTemperature = Int32.Parse(minimumOperatingValue.GetValue().ToString()); 

                    return (Convert.ToSingle(minimumOperatingTemperature), Convert.ToSingle(maximumDamageTemperature));
                }
                 

            }
            // Fallback for when the read returns null, no decoder matches, or either named field
            // is missing.
            return (-20, 65);
        }

        public void ReadDiopter()
        {
            IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            EChannel channel = controller.GetChannels(WidgetId.ProductProperties)[(Int32)Channel];
            // Reuses ChangeValueInState, so the diopter that was read reaches the view through the
            // slider path.
            ChangeValueInState(controller.GetLensCompensationOutputDiopter(channel));
        }

        private async Task ChangeSpecificValueInDeviceAsync(Boolean isValid, Action<IIcc4CPwmDeviceController, EChannel> setAction, Boolean omitRealTime = false)
        {
            // When omitRealTime is false, a write happens only if the value is valid and the model
            // is in real-time mode. When it is true, both checks are skipped.
            if (!omitRealTime)
            {
                if (!isValid || !Model.IsRealTime)
                {
                    return;
                }
            }

            IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            EChannel channel = controller.GetChannels(WidgetId.ProductProperties)[(Int32)Channel];
            await Task.Factory.StartNew(() => setAction.Invoke(controller, channel), TaskCreationOptions.AttachedToParent);
            // The stage system is switched to InputFocalPower only after the value write finishes,
            // because the two awaits run in sequence.
            await Task.Factory.StartNew(() => controller.SetInputSignalStageSystem(channel,EInputSignalStageSystem.InputFocalPower), TaskCreationOptions.AttachedToParent);
        }
        public async Task GetScrollingLimits() {
            IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            EChannel channel = controller.GetChannels(WidgetId.ProductProperties)[(Int32)Channel];
            // Both scrolling limits are read on concurrent tasks that assign the model directly.
            // The soft limits are copied from them only after both reads finish.
            await Task.WhenAll(new System.Collections.Generic.List<System.Threading.Tasks.Task>() {
                                            Task.Run(()=>Model.IMinTSpecMin = controller.GetMinLimitForScrollingFlag(channel) ) ,
                                            Task.Run(()=>Model.IMaxTSpecMax = controller.GetMaxLimitForScrollingFlag(channel) )
                            });
            Model.IMaxTSoftMax= Model.IMaxTSpecMax; 
            Model.IMinTSoftMin = Model.IMinTSpecMin;
            // Both range flags are set only for this push, the same way ChangeRangeMaxInState does
            // it.
            Model.IsRangeMaxChangeAllowed = Model.IsRangeMinChangeAllowed = true;
            PropagateModelChange(Model);
            Model.IsRangeMaxChangeAllowed = Model.IsRangeMinChangeAllowed = false;
        }

        public void SetChannel(EIcc4CInputSystemChannel channel)
        {
            Channel = channel;
        }

        public EIcc4CInputSystemChannel Channel { get; set; }
        public async Task GetValuesFromDevice()
        {
            IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            EChannel channel = controller.GetChannels(WidgetId.ProductProperties)[(Int32)Channel];
            // Seven reads run concurrently, and each task writes one model property. The view is
            // not updated until all of them complete.
            await Task.WhenAll(new System.Collections.Generic.List<System.Threading.Tasks.Task>() {
                                            Task.Run(()=>Model.IMinTLensDrift = controller.GetMinLimitForRedFlag(channel) ) ,
                                            Task.Run(()=>Model.IMinTLensDriftMax = controller.GetMinLimitForYellowFlag(channel) ) ,
                                            Task.Run(()=>Model.IMaxTSoftMin = controller.GetMaxLimitForYellowFlag(channel) ) ,
                                            Task.Run(()=>Model.IMaxTLensDrift = controller.GetMaxLimitForRedFlag(channel) ) ,
                                            Task.Run(()=>Model.TemperatureRangeMax = controller.GetGuaranteedTemperatureMax(channel) ) ,
                                            Task.Run(()=>Model.TemperatureRangeMin = controller.GetGuaranteedTemperatureMin(channel) ) ,
                                            Task.Run(()=>Model.ActualCurrent = controller.GetLensCompensationOutputCurrent(channel) ) 
                            });


        
            // The soft limits are reset to the spec limits already held in the model, and only
            // GetScrollingLimits reads those spec limits from the device.
            Model.IMaxTSoftMax = Model.IMaxTSpecMax; 
            Model.IMinTSoftMin = Model.IMinTSpecMin;
            Model.IsRangeMaxChangeAllowed = Model.IsRangeMinChangeAllowed = true;
            PropagateModelChange(Model);
            Model.IsRangeMaxChangeAllowed = Model.IsRangeMinChangeAllowed = false;

            // The diopter is read after the other values and pushed through ChangeValueInState, so
            // the view receives a second model update.
            ChangeValueInState(controller.GetLensCompensationOutputDiopter(channel));
        }

        #region Test

        /// <summary>
        /// The value 2000 is passed to the periodic-update base.
        /// </summary>
        public InputSystemFocalPowerViewExecutor() : base(2000)
        {
        }

        /// <summary>
        /// Refreshes only the red-flag limits and the output current. Unlike GetValuesFromDevice,
        /// it reads synchronously and leaves the yellow limits, the temperature range and the
        /// diopter unchanged.
        /// </summary>
        protected override void PeriodicUpdateModel()
        {
            IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            EChannel channel = controller.GetChannels(WidgetId.ProductProperties)[(Int32)Channel];
            Model.IMaxTLensDrift = controller.GetMaxLimitForRedFlag(channel);
            Model.IMinTLensDrift = controller.GetMinLimitForRedFlag(channel);
            Model.ActualCurrent = controller.GetLensCompensationOutputCurrent(channel);
            PropagateModelChange(Model);
        }
        #endregion
    }
}
