/*
 * Shows and changes the control mode stage system of one lens device, always through the first
 * channel the controller reports for the widget's product properties. The model starts at
 * Correction and has a single Refresh menu item, which reads the current mode from the device.
 * Choosing a mode and writing it are separate steps. SelectedModeChanged only updates and pushes
 * the model, while ChangeControlModeRegister only writes the device register, so keeping the view
 * and the device in step needs both calls.
 */
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC4cPwmSdk.Device;
using ICC4cPwmSdk.Dtos;
using Unity;
using System;
using System.Linq;
using System.Threading.Tasks;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Resources;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    public class ControlModeViewExecutor : AbstractWidgetViewExecutor<ControlModeModel>, IControlModeViewExecutor
    {
        [Dependency]
        public IIcc4CPwmDeviceControllerHolder ControllerHolder { private get; set; }

        public override void PostConstructor()
        {
            Model = new ControlModeModel(new[]
            {
                new ActionButtonContextMenuItem(Localization.MenuItems_ReadValuesFromDevice, (Int32)EActionButtonContextMenuItems.Refresh)
            },EIcc4cControlModeSystems.Correction);
        }

        public override void ExecuteMenuItem(Int32 actionItemId)
        {
            if (actionItemId == (Int32)EActionButtonContextMenuItems.Refresh)
            {
                GetValuesFromDevice();
            }
        }

        /// <summary>
        /// Reads the mode of the first channel into the view.
        /// </summary>
        public async Task GetValuesFromDevice()
        {
            // The device read runs on a thread-pool task so the caller is not blocked, and the
            // model is updated only after that read returns.
            IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            EChannel channel = controller.GetChannels(WidgetId.ProductProperties).First();
            EIcc4cControlModeSystems system =  await Task.Run(() =>controller.GetControlModeStageSystem(channel));
          
            Model.SelectedMode = system;
            PropagateModelChange(Model);
        }

        public void SelectedModeChanged(EIcc4cControlModeSystems system)
        {
            Model.SelectedMode = system;
            PropagateModelChange(Model);
        }

        public async Task ChangeControlModeRegister(EIcc4cControlModeSystems system)
        {
            IIcc4CPwmDeviceController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            EChannel channel = controller.GetChannels(WidgetId.ProductProperties).First();
      
            // The model is left unchanged here, so the view shows the new mode only through
            // SelectedModeChanged.
            await Task.Run(() => controller.SetControlModeStageSystem(channel, system));
        }

    }
}
