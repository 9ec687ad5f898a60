/*
 * Connects the shared lens EEPROM read/write view logic to the ICC-4c PWM device controller. Every
 * read, write, lock and unlock gets the controller from the injected holder by the widget's
 * electronic id, takes the first channel of the product properties, and forwards the call to that
 * channel. For one product type, the EEPROM size comes from a decoded header instead of the base
 * default.
 */
using System.Collections.ObjectModel;
using System.Linq;
using EepromDecodersModule.EepromDecoders;
using GeneralLensesModule.Mvvm.ViewExecutors;
using GeneralModuleUi.Dto;
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models;
using Unity;
using GeneralModuleUi.Resources;
using GeneralModuleUi.Mvvm.Module.Model;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    public class LensEepromReadWriteViewExecutor :
        AbstractLensEepromReadWriteViewExecutor<LensEepromReadWriteModel, Services.IImportExportManager>, 
        ILensEepromReadWriteViewExecutor
    {
        /// <summary>
        /// Unity fills this property by injection, and every device call below reads it, so it must
        /// be set before any of them runs.
        /// </summary>
        [Dependency]
		public IIcc4CPwmDeviceControllerHolder ControllerHolder { private get; set; } 

        public LensEepromReadWriteViewExecutor() : base(16)
        {
        }
        
        /// <summary>
        /// Parent class constructor
        /// </summary>
        public override void PostConstructor()
        {
	        // The menu offers import, export and a readable export, and both row collections start
	        // empty.
	        Model = new LensEepromReadWriteModel(new[]
	        {
		        new ActionButtonContextMenuItem(Localization.Import, EActionItemId.Import),
		        new ActionButtonContextMenuItem(Localization.Export, EActionItemId.Export),
		        new ActionButtonContextMenuItem(Localization.ExportReadableForm, EActionItemId.ExportReadable)
	        }, new ObservableCollection<EepromDataRow>(), new ObservableCollection<EepromDataRow>(), false, true, 0, 0, 0);
        }
        
        /// <summary>
        /// Gets the EEPROM bytes.
        /// </summary>
        /// <param name="currentIndex">The current index.</param>
        /// <param name="length">The length.</param>
        /// <returns></returns>
        protected override byte[] GetEepromBytes(int currentIndex, int length)
        {
	        var device = ControllerHolder.GetController(WidgetId.ElectronicId);
	        // First throws if the controller lists no channels, so each access here needs at least
	        // one channel.
	        var channel = device.GetChannels(WidgetId.ProductProperties).First();
            return device.GetDeviceEepromBytes(channel, currentIndex, length);
        }

        /// <summary>
        /// Sets the EEPROM bytes.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="bytes">The bytes.</param>
        protected override void SetEepromBytes(int index, byte[] bytes)
        {
	        var device = ControllerHolder.GetController(WidgetId.ElectronicId);
	        var channel = device.GetChannels(WidgetId.ProductProperties).First();
	        // The bytes are written starting at the given index on the same first channel that
	        // reads use.
	        device.SetDeviceEepromBytes(channel, index, bytes);
        }

        protected override void ReparseEeprom()
        {
            //Not used
        }

        /// <summary>
        /// Gets the total number of bytes in eeprom.
        /// </summary>
        /// <returns></returns>
        protected override double GetTotalNumberOfBytesInEeprom()
        {
            // The comparison is an exact, case-sensitive string match on the product type.
            if (WidgetId.ProductProperties.Type.Type.Equals("EL-12-30-TC (ICC-4c)"))
            {
                // GetEepromBytes runs inside the lambda, so each decoder's check reads 3 bytes
                // from the device again. SingleOrDefault throws if two decoders accept them, and a
                // null result or another decoder type falls through to the base size.
                if (LensEepromStructureDecoders.SingleOrDefault(decode =>
					decode.IsSupported(GetEepromBytes(0, 3))) is LensEepromV16S0StructureDecoder decoder)
                {
                    // The matched decoder takes the size from the first 32 bytes of the EEPROM.
                    return decoder.DecodeNumberOfBytesInEeprom(GetEepromBytes(0, 32));
                }
            }
            return base.GetTotalNumberOfBytesInEeprom();
        }

        /// <summary>
        /// First read-only event content is updated via this method.
        /// </summary>
        public override void LockEepromWriting()
        {
	        var device = ControllerHolder.GetController(WidgetId.ElectronicId);
	        var channel = device.GetChannels(WidgetId.ProductProperties).First();
	        // Locking and unlocking act on the same first channel as reads and writes.
	        device.LockDeviceEepromWriting(channel);
		}

        /// <summary>
        /// User deciding to modify read-only field via this method.
        /// </summary>
        public override void UnlockEepromWriting()
        {
	        var device = ControllerHolder.GetController(WidgetId.ElectronicId);
	        var channel = device.GetChannels(WidgetId.ProductProperties).First();
	        device.UnlockDeviceEepromWriting(channel);
		}
	}
}
