/*
 * Keeps an input conditioning offset and scale in a model and mirrors them to and from the first
 * channel of the widget's device. SetValues updates the model and writes both values to the device
 * at once. ChangeValueInDeviceAsync writes a single value, but only when real-time mode is on and
 * the value is valid. GetValuesFromDevice reloads both values from the device and pushes the model
 * to the view. ChangeValueInState and ChangeValueInDeviceAsync take the value as an Object,
 * selected by the command enum.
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
    public class InputConditioningOffsetAndScaleViewExecutor : AbstractWidgetViewExecutor<InputConditioningOffsetAndScaleModel>, IInputConditioningOffsetAndScaleViewExecutor
    {
        [Dependency]
        public IIcc4CPwmDeviceControllerHolder ProductControllerHolder{ private get; set; }

        public override void PostConstructor()
        {
            Model =new InputConditioningOffsetAndScaleModel(new[]
            {
                new ActionButtonContextMenuItem(Localization.MenuItems_ReadValuesFromDevice, (Int32)EActionButtonContextMenuItems.Refresh)
            },0,1,false);
        }


        public async Task SetValues(Single offset, Single scale)
        {
            IIcc4CPwmDeviceController controller = ProductControllerHolder.GetController(WidgetId.ElectronicId);
            EChannel channel = controller.GetChannels(WidgetId.ProductProperties).First();
            // The model is updated before the device writes. No model change is propagated here,
            // so this call does not push anything to the view.
            ChangeValueInState(EInputConditioningOffsetAndScaling.Offset, offset);   
            ChangeValueInState(EInputConditioningOffsetAndScaling.Scale, scale); 
            
            // Offset and scale are written on two concurrent tasks. The call completes once both
            // writes finish, and a failure in either one surfaces from the await.
            await Task.WhenAll(new System.Collections.Generic.List<System.Threading.Tasks.Task>() {
                                            Task.Run(()=>controller.SetInputConditioningOffsetAndScaleOffset(channel,offset)) ,
                                            Task.Run(()=>controller.SetInputConditioningOffsetAndScaleScale(channel,scale)) 
                            });

        }
        public override void ExecuteMenuItem(Int32 actionItemId)
        {
            if (actionItemId == (Int32)EActionButtonContextMenuItems.Refresh)
            {
                GetValuesFromDevice();
            }
        }

        public async Task GetValuesFromDevice()
        {
            IIcc4CPwmDeviceController controller = ProductControllerHolder.GetController(WidgetId.ElectronicId);
            EChannel channel = controller.GetChannels(WidgetId.ProductProperties).First();

            // Offset and scale are read one after the other, and the view is notified once, after
            // both reads.
            Model.Offset = await Task.Run(() => controller.GetInputConditioningOffsetAndScaleOffset(channel));
            Model.Scale = await Task.Run(() => controller.GetInputConditioningOffsetAndScaleScale(channel));

            PropagateModelChange(Model);
        }

        public void ChangeValueInState(EInputConditioningOffsetAndScaling command, Object value)
        {
            // The value must be a boxed Single, so a boxed Double such as 1.0 makes the cast
            // throw. Commands other than Offset and Scale are ignored.
            switch (command)
            {
                case EInputConditioningOffsetAndScaling.Offset:
                    Model.Offset = (Single)value;
                    break;
                case EInputConditioningOffsetAndScaling.Scale:
                    Model.Scale = (Single)value;
                    break;
            }
        }

        public async Task ChangeValueInDeviceAsync(
         EInputConditioningOffsetAndScaling command,
         Object value,
         Boolean isRealTime,
         Boolean isValid)
        {
            // An edit goes to the device only while real-time mode is on and the value has passed
            // validation. Otherwise nothing is written.
            if (!isRealTime || !isValid)
            {
                return;
            }
            IIcc4CPwmDeviceController controller = ProductControllerHolder.GetController(WidgetId.ElectronicId);
            EChannel channel = controller.GetChannels(WidgetId.ProductProperties).First();
            switch (command)
            {
                case EInputConditioningOffsetAndScaling.Offset:
                    await Task.Factory.StartNew(() => controller.SetInputConditioningOffsetAndScaleOffset(channel, (Single)value),
                        TaskCreationOptions.AttachedToParent);
                    break;
                case EInputConditioningOffsetAndScaling.Scale:
                    await Task.Factory.StartNew(() => controller.SetInputConditioningOffsetAndScaleScale(channel, (Single)value),
                        TaskCreationOptions.AttachedToParent);
                    break;
            }
        }
    }
}
