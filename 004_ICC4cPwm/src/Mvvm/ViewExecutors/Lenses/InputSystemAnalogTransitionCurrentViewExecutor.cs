/*
 * Drives the current-based analog transition widget between its model and the device. The model
 * holds range values 1000 times the device values. GetValuesFromDevice reads the device's min and
 * max, rounds them inward and clamps them to the model bounds. SetMinMaxCurrent overwrites bounds
 * and range from the caller, and both methods rebuild the linear transition chart before
 * propagating the model. WriteValuesToDevice sends either a linear two-point map or a non-linear
 * transition in amperes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Resources;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC4cPwmSdk.Device;
using ICC4cPwmSdk.Dtos;
using MaterialDesignThemes.Wpf;
using Prism.Logging;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    [Transient(RegisterAs = typeof(IInputSystemAnalogTransitionCurrentViewExecutor))]
    public class InputSystemAnalogTransitionCurrentViewExecutor
        : AbstractInputSystemAnalogTransitionViewExecutor<InputSystemAnalogTransitionCurrentModel>,
            IInputSystemAnalogTransitionCurrentViewExecutor
    {
        /// <summary>
        /// Maps analog input voltage points 0 and 10 to the new minimum and the model's RangeMax,
        /// each divided by 1000: value 20 with RangeMax 80 sends 0.02 and 0.08. RangeMax is read
        /// when the lambda runs.
        /// </summary>
        public async Task ChangeRangeMinInDeviceAsync(float value, bool isValid, bool omitRealTime = false)
        {
            await ChangeSpecificValueInDeviceAsync(isValid, (controller, channel) =>
               {
                   controller.SetControlModeStageSystem(channel, EIcc4cControlModeSystems.NormalOperating);
                   controller.SetAnalogInputVoltagePoints(channel, new[] { 0f, 10f });
                   controller.SetAnalogInputValuePoints(channel, new[] { value / 1000f, Model.RangeMax / 1000f });
               }, omitRealTime);
        }

        /// <summary>
        /// Mirror of ChangeRangeMinInDeviceAsync, pairing the model's RangeMin with the new
        /// maximum.
        /// </summary>
        public async Task ChangeRangeMaxInDeviceAsync(float value, bool isValid, bool omitRealTime = false)
        {
            await ChangeSpecificValueInDeviceAsync(isValid, (controller, channel) =>
               {
                   controller.SetControlModeStageSystem(channel, EIcc4cControlModeSystems.NormalOperating);
                   controller.SetAnalogInputVoltagePoints(channel, new[] { 0f, 10f });
                   controller.SetAnalogInputValuePoints(channel, new[] { Model.RangeMin / 1000f, value / 1000f });
               }, omitRealTime);
        }

        public override string NotificationText => Localization.CurrentRangeNotification;

        public async Task WriteValuesToDevice()
        {
            // The linear branch also sets the input stage and the ampere input type, and passes
            // isValid true and omitRealTime true.
            if (!Model.IsAnalogTransition)
            {
                await ChangeSpecificValueInDeviceAsync(true,
                    (controller, channel) =>
                     {
                         controller.SetInputSignalStageSystem(channel, EInputSignalStageSystem.LinearIpCurveMapping);
                         controller.SetAnalogInputType(channel, EICC4cPwmUnitType.Ampere);
                         controller.SetAnalogInputVoltagePoints(channel, new[] { 0f, 10f });
                         controller.SetAnalogInputValuePoints(channel,
                             new[] { Model.RangeMin / 1000f, Model.RangeMax / 1000f });
                     }, true);
            }
            else
            {
                await SetNonLinearTransition(EICC4cPwmUnitType.Ampere);
            }
        }

        protected override float[] GetValues()
        {
            // Divides each step point's FocalPower by 1000, so 250 becomes 0.25.
            return Model.StepPoints.Select(point => point.FocalPower / 1000).ToArray();
        }

        public override void PostConstructor()
        {
            // Starting bounds and range are both -100 to 100, with range change allowed and the
            // three mode flags off.
            Model = new InputSystemAnalogTransitionCurrentModel(Array.Empty<ActionButtonContextMenuItem>(),
                true, 100, -100, 100, -100, false, false, false);
        }
        /// <summary>
        /// Bounds and range take the same values, so the range spans the full bounds.
        /// </summary>
        public void SetMinMaxCurrent(double minCurrent, double maxCurrent)
        {
            Model.MinValue = (float)minCurrent;
            Model.MaxValue = (float)maxCurrent;
            Model.RangeMax = (float)maxCurrent;
            Model.RangeMin = (float)minCurrent;
            
            Model.StepPointsChart = GetLinearTransitionPoints();

            // IsRangeChangeAllowed is true only around PropagateModelChange and is reset right
            // after.
            Model.IsRangeChangeAllowed = true;
            PropagateModelChange(Model);
            Model.IsRangeChangeAllowed = false;
        }

        public override async Task GetValuesFromDevice()
        {
            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            var channel = controller.GetChannels(WidgetId.ProductProperties)[(int)Channel];
            
            // Max and min are read concurrently. Scaled by 1000, the max is floored and the min
            // ceiled, so both round inward: 0.0857 gives 85 and -0.0857 gives -85.
            await Task.WhenAll(new Task[] {Task.Run(() =>
                Model.RangeMax = (float) Math.Floor(controller.GetAnalogInputCurrentMax(channel) * 1000)), Task.Run(() =>
                Model.RangeMin = (float) Math.Ceiling(controller.GetAnalogInputCurrentMin(channel) * 1000))});

            // Clamps the range into the bounds; for example, a read RangeMax of 120 with MaxValue
            // 100 becomes 100.
            Model.RangeMax = Model.RangeMax > Model.MaxValue ? (float)Model.MaxValue : Model.RangeMax;
            Model.RangeMin = Model.RangeMin < Model.MinValue ? (float)Model.MinValue : Model.RangeMin;

            Model.StepPointsChart = GetLinearTransitionPoints();

            Model.IsRangeChangeAllowed = true;
            PropagateModelChange(Model);
            Model.IsRangeChangeAllowed = false;
        }
    }
}
