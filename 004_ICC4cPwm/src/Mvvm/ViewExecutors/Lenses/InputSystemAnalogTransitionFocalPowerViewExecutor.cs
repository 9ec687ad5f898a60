/*
 * Edits the focal-power range that a lens channel's analog input is mapped to, and loads that
 * range back from the device. A range change is written as a two-point linear mapping from 0 V to
 * RangeMin and from 10 V to RangeMax. Before each of these writes, the control mode is set to
 * hOpticParameter. WriteValuesToDevice writes the same linear mapping when analog transition is
 * off; otherwise it hands the diopter unit to the base class's non-linear transition, and
 * GetValues supplies the focal powers of the step points. Values read back are rounded inward and
 * clamped to MinValue and MaxValue before the chart is rebuilt.
 */
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Resources;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    public class InputSystemAnalogTransitionFocalPowerViewExecutor : AbstractInputSystemAnalogTransitionViewExecutor<
        InputSystemAnalogTransitionFocalPowerModel>, IInputSystemAnalogTransitionFocalPowerViewExecutor
    {
        /// <summary>
        /// The new minimum is paired with the current Model.RangeMax, so only the lower end of the
        /// mapping changes. isValid and omitRealTime are passed unchanged to the base helper.
        /// </summary>
        public async Task ChangeRangeMinInDeviceAsync(float value, bool isValid, bool omitRealTime = false)
        {
            await ChangeSpecificValueInDeviceAsync(isValid,
                (controller, channel) =>
                {
                    controller.SetControlModeStageSystem(channel,
                        ICC4cPwmSdk.Dtos.EIcc4cControlModeSystems.hOpticParameter);
                    controller.SetAnalogInputVoltagePoints(channel, new float[] { 0, 10.0f });
                    // Example: with value -2 and RangeMax 5, the points are {-2, 5}, so 0 V maps
                    // to -2 dpt and 10 V maps to 5 dpt.
                    controller.SetAnalogInputValuePoints(channel, new float[] { value, Model.RangeMax });
                }, omitRealTime);
        }

        public async Task ChangeRangeMaxInDeviceAsync(float value, bool isValid, bool omitRealTime = false)
        {
            await ChangeSpecificValueInDeviceAsync(isValid,
                (controller, channel) =>
                {
                    controller.SetControlModeStageSystem(channel,
                        ICC4cPwmSdk.Dtos.EIcc4cControlModeSystems.hOpticParameter);
                    controller.SetAnalogInputVoltagePoints(channel, new float[] { 0, 10.0f });
                    // The new maximum is paired with the current Model.RangeMin.
                    controller.SetAnalogInputValuePoints(channel, new float[] { Model.RangeMin, value });
                }, omitRealTime);
        }

        public async Task WriteValuesToDevice()
        {
            if (!Model.IsAnalogTransition)
            {
                // The linear path also sets the input signal to analog input and the unit to
                // diopter, and it always passes true for omitRealTime.
                await ChangeSpecificValueInDeviceAsync(true,
                    (controller, channel) =>
                    {
                        controller.SetInputSignalStageSystem(channel,
                            ICC4cPwmSdk.Device.EInputSignalStageSystem.AnalogInput);
                        controller.SetAnalogInputType(channel,
                            ICC4cPwmSdk.Dtos.EICC4cPwmUnitType.EICC4cPwmDiopter);
                        controller.SetAnalogInputVoltagePoints(channel, new float[] { 0, 10.0f });
                        controller.SetAnalogInputValuePoints(channel, new float[] { Model.RangeMin, Model.RangeMax });
                    }, true);
            }
            else
            {
                await SetNonLinearTransition(ICC4cPwmSdk.Dtos.EICC4cPwmUnitType.EICC4cPwmDiopter);
            }
        }

        protected override float[] GetValues()
        {
            // Returns one focal power for each step point, in the same order as StepPoints.
            return Model.StepPoints.Select(point => point.FocalPower).ToArray();
        }

        public override string NotificationText => Localization.FocalPowerRangeNotification;

        public override void PostConstructor()
        {
            Model = new InputSystemAnalogTransitionFocalPowerModel(new ActionButtonContextMenuItem[0], true, 5f, -5f, 5f,
                -5f, false, false, false);
        }

        public void SetMinMaxDiopter(double minDiopter, double maxDiopter)
        {
            // The allowed bounds and the selected range are both set to the full diopter span
            // before the chart is rebuilt.
            Model.MinValue = (float)minDiopter;
            Model.MaxValue = (float)maxDiopter;
            Model.RangeMax = (float)maxDiopter;
            Model.RangeMin = (float)minDiopter;
            Model.StepPointsChart = GetLinearTransitionPoints();
            Model.IsRangeChangeAllowed = true;
            PropagateModelChange(Model);
            Model.IsRangeChangeAllowed = false;
        }

        public override async Task GetValuesFromDevice()
        {
            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            var channel = controller.GetChannels(WidgetId.ProductProperties)[(int)Channel];
            await Task.WhenAll(
                Task.Run(() =>
                Model.RangeMax = (float)Math.Floor(controller.GetAnalogInputDiopterMax(channel) * 1000.0f) / 1000.0f),
                Task.Run(() =>
                Model.RangeMin = (float)Math.Ceiling(controller.GetAnalogInputDiopterMin(channel) * 1000.0f) / 1000.0f));
            // The clamps run only after both reads have finished. For example, a device maximum of
            // 6.5 with MaxValue 5 leaves RangeMax at 5.
            Model.RangeMax = Model.RangeMax > Model.MaxValue ? Model.MaxValue : Model.RangeMax;
            Model.RangeMin = Model.RangeMin < Model.MinValue ? Model.MinValue : Model.RangeMin;
            Model.StepPointsChart = GetLinearTransitionPoints();
            Model.IsRangeChangeAllowed = true;
            PropagateModelChange(Model);
            Model.IsRangeChangeAllowed = false;
        }
    }
}
