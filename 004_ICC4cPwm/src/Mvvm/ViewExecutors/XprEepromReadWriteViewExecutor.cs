/*
 * Supplies the device access that the generic XPR EEPROM read/write executor needs for this
 * product: raw byte reads and writes, and locking or unlocking EEPROM writing. Each operation
 * looks up the controller by the widget's electronic id. It addresses the first channel the
 * product reports, so the EEPROM is always reached through that one channel. The CRC update and
 * reparse hooks do nothing for this device.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EepromDecodersModule.Dto;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Resources;
using GeneralModuleUi.Services;
using GeneralXprActuatorsModule.Mvvm.ViewExecutors;
using GeneralXprActuatorsModule.Services.EepromDecoders;
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models;
using ICC4cPwmSdk.Device;
using ICC4cPwmSdk.Dtos;
using Unity;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    public class XprEepromReadWriteViewExecutor : AbstractXprEepromReadWriteViewExecutor<XprEepromReadWriteModel>,
        IXprEepromReadWriteViewExecutor
    {
        /// <summary>
        /// Injected by Unity and readable by subclasses. It is used for each controller lookup.
        /// </summary>
        [Dependency]
        public IIcc4CPwmDeviceControllerHolder ProductControllersHolder { protected get; set; }


        #region PUBLIC AND OVERRIDED METHODS

        public override void PostConstructor()
        {
            // Starts with import, export and readable-export menu items, and empty row collections
            // and an empty EEPROM structure that are filled once bytes are read.
            Model = new XprEepromReadWriteModel(
                new[]
                {
                    new ActionButtonContextMenuItem(Localization.Import, (int) EGeneralEepromContextMenu.Import),
                    new ActionButtonContextMenuItem(Localization.Export, (int) EGeneralEepromContextMenu.Export),
                    new ActionButtonContextMenuItem(Localization.ExportReadableForm,
                        (int) EGeneralEepromContextMenu.ExportReadableForm)
                },
                new ObservableCollection<EepromDataRow>(),
                new ObservableCollection<EepromDataRow>(),
                false,
                true,
                0,
                0,
                0,
                new XprEepromStructure(
                    new TiCommonActuatorInterfaceStructure(
                        new List<EepromValue>(),
                        new List<List<EepromValue>>(),
                        new List<AwgEdgeTable>()),
                    new VelrolioData(
                        new List<EepromValue>())));
        }

        /// <summary>
        /// Reads length bytes starting at currentIndex. First throws if the product reports no
        /// channels.
        /// </summary>
        protected override byte[] GetEepromBytes(int currentIndex, int length)
        {
            var controller = ProductControllersHolder.GetController(WidgetId.ElectronicId);
            var channel = controller.GetChannels(WidgetId.ProductProperties).First();

            return controller.GetDeviceEepromBytes(channel, currentIndex, length);
        }

        /// <summary>
        /// Left empty, so no checksum is computed or written for this device.
        /// </summary>
        protected override void UpdateEepromCrc(IEepromStructure eepromStructure)
        {
            //ICC4c PWM have no CRC value
        }

        protected override void SetEepromBytes(int index, byte[] bytes)
        {
            var controller = ProductControllersHolder.GetController(WidgetId.ElectronicId);
            var channel = controller.GetChannels(WidgetId.ProductProperties).First();

            // Writes bytes starting at index, through the same first channel that GetEepromBytes
            // reads from.
            controller.SetDeviceEepromBytes(channel, index, bytes);
        }

        /// <summary>
        /// Left empty, so nothing is reparsed after a write on this device.
        /// </summary>
        protected override void ReparseEeprom()
        {
            //ICC4c PWM have no CRC value
        }

        /// <summary>
        /// Lock and unlock act on the same first channel that is used for reads and writes.
        /// </summary>
        public override void LockEepromWriting()
        {
            var controller = ProductControllersHolder.GetController(WidgetId.ElectronicId);
            var channel = controller.GetChannels(WidgetId.ProductProperties).First();

            controller.LockDeviceEepromWriting(channel);
        }

        public override void UnlockEepromWriting()
        {
            var controller = ProductControllersHolder.GetController(WidgetId.ElectronicId);
            var channel = controller.GetChannels(WidgetId.ProductProperties).First();

            controller.UnlockDeviceEepromWriting(channel);
        }

        #endregion
    }
}
