/*
 * Binds the output stage core system to its view model and view through the generic UI system
 * base, with a localized label.
 */
using GeneralModuleUi.Device;
using ICC_4c_Pwm.Mvvm.ViewModels;
using ICC_4c_Pwm.Mvvm.Views;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Device.Systems;

namespace ICC_4c_Pwm.Device.Systems
{
    public class OutputSystemUiDeviceSystem : 
        AbstractUiModuleDeviceSystem<OutputSystemDeviceSystem, OutputSystemViewModel, OutputSystemView>
    {
        public override string Label => Localization.SystemName_OutputStage;
    }

}
