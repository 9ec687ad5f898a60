/*
 * Base for input-signal UI systems bound to a single input channel. Each subclass supplies
 * Channel, and view-model resolution hands that channel to the container as a named constructor
 * argument, so each subclass gets an InputSignalViewModel for its own channel.
 */
using GeneralModuleUi.Device;
using ICC_4c_Pwm.Mvvm.ViewModels.Lenses;
using ICC_4c_Pwm.Mvvm.Views.Lenses;
using ICC_4c_Pwm.Utils;
using ICC4cPwmSdk.Device.Systems;
using ICC4cPwmSdk.Dtos;
using OptoProductModuleApi.Device;
using Unity.Resolution;

namespace ICC_4c_Pwm.Device.Systems
{
    public abstract class AbstractInputSignalUiDeviceSystem<TCoreSystem> : AbstractUiModuleDeviceSystem<TCoreSystem,
        InputSignalViewModel,
        InputSignalView>
        where TCoreSystem : IDeviceSystem, new()
    {
        protected override InputSignalViewModel ResolveViewModel()
        {
            // Unity matches ParameterOverride by parameter name, so the constant must equal the
            // view model's constructor parameter name, or the channel is not applied.
            return ContextResolver.Resolve<InputSignalViewModel>(new ParameterOverride(Icc4cPwmModuleConstants.ParameterNameChannel,Channel));
        }
        protected abstract EIcc4CInputSystemChannel Channel { get; }
    }
}
