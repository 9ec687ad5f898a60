/*
 * Binds the control mode core system to its Lenses-namespace view model and view through the
 * generic base, with a localized label.
 */
using GeneralModuleUi.Device;
using ICC_4c_Pwm.Mvvm.ViewModels.Lenses;
using ICC_4c_Pwm.Mvvm.Views.Lenses;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Systems;

namespace ICC_4c_Pwm.Device.Systems
{
    public class ControlModeUiDeviceSystem  :
        AbstractUiModuleDeviceSystem<ControlModeDeviceSystem, ControlModeViewModel, ControlModeView>
    {
        public override string Label => Localization.SystemName_ControlMode;

    }
}
