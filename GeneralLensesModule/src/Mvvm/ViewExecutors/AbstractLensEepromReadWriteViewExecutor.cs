using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using EepromDecodersModule.EepromDecoders;
using GeneralLensesModule.Mvvm.Models;
using GeneralLensesModule.Services;
using GeneralModuleUi;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using GeneralModuleUi.Services;
using Unity;

namespace GeneralLensesModule.Mvvm.ViewExecutors
{
    /// <summary>
    /// Reads and writes a lens EEPROM of GetTotalNumberOfBytesInEeprom bytes, bytesPerMessage bytes
    /// a message, and imports and exports its rows. A lens EEPROM carries no CRC here.
    /// </summary>
    public abstract class AbstractLensEepromReadWriteViewExecutor<TModel, TImportExportManager> : AbstractGeneralEepromReadWriteExecutor<TModel>
        where TModel : AbstractLensEepromReadWriteModel where TImportExportManager : ILensEepromImportExportManager
    {
        /// <summary>
        /// Used when no other size is given, and passed to the base as its starting size.
        /// </summary>
        private const int DefaultNumberOfBytesInEeprom = 256;
        private const int ReparseInterval = 500;

        [Dependency]
        public ILensEepromStructureDecoder[] LensEepromStructureDecoders { protected get; set; }

        [Dependency]
        public TImportExportManager ImportExportManager { protected get; set; }

        protected AbstractLensEepromReadWriteViewExecutor(int bytesPerMessage)
            : base(DefaultNumberOfBytesInEeprom, GeneralModuleUiConstants.BytesPerEepromRow, ReparseInterval, bytesPerMessage)
        {
        }

        /// <summary>
        /// Subclasses may report another size; ReadWholeEeprom truncates it to int.
        /// </summary>
        protected virtual double GetTotalNumberOfBytesInEeprom() => DefaultNumberOfBytesInEeprom;

        /// <summary>
        /// The whole EEPROM is read, as long as the lens says it is.
        /// </summary>
        public void ReadWholeEeprom()
        {
            UpdateMaxEepromIndex((int) GetTotalNumberOfBytesInEeprom());
            // The row count is MaxEepromIndex divided by EepromRowLength, rounded down, so a
            // partial last row is not read.
            ReadEeprom(0, MaxEepromIndex / EepromRowLength);
        }

        public override void ExecuteMenuItem(int actionItemId)
        {
            switch (actionItemId)
            {
                case GeneralModuleUiConstants.ReadValuesFromDeviceMenuItemId:
                    ReadWholeEeprom();
                    break;
                case GeneralModuleUiConstants.ImportFileMenuItemId:
                    var rows = ImportExportManager.ImportEeprom(EepromRowLength);
                    // A null import leaves the table as it is.
                    if (rows != null)
                    {
                        DispatchChangeEepromDataAction(rows.ToList());
                    }
                    break;
                case GeneralModuleUiConstants.ExportFileMenuItemId:
                    ShowExportFailOrSuccessNotification(ImportExportManager.ExportEeprom(Model.EepromData));
                    break;
                case GeneralModuleUiConstants.ExportReadableFormMenuItemId:
                    ShowExportFailOrSuccessNotification(ImportExportManager.ExportReadableEeprom(Model.EepromData));
                    break;
            }
        }

        /// <summary>
        /// Left empty because a lens EEPROM carries no CRC.
        /// </summary>
        protected override void UpdateEepromCrc(IEepromStructure eepromStructure)
        {
        }

        protected override void DispatchChangeEepromDataAction(List<EepromDataRow> eepromData)
        {
            Model.EepromData = new ObservableCollection<EepromDataRow>(eepromData);
            // The page in view keeps its current offset; an offset past the new end shows an empty
            // page.
            Model.RenderedEepromData = new ObservableCollection<EepromDataRow>(eepromData.Skip(Model.EepromDataPageOffset).Take(Model.EepromDataRowsPerPage));
            Model.EepromDataNumberOfRows = eepromData.Count;
            PropagateModelChange(Model);
        }

        /// <summary>
        /// Always valid, because there is no CRC to check.
        /// </summary>
        public override bool IsEepromCrcValid(List<EepromDataRow> eepromData) => true;

        public override List<EepromDataRow> GetEepromDataWithUpdatedCrcAfterWrite() =>
            GetEepromRow(Model.EepromData.Count, Model.EepromData.First().Index).ToList();

        /// <summary>
        /// isCrcUpdate is ignored, because there is no CRC to write.
        /// </summary>
        public override void WriteNewEepromValuesWithCrc(bool isCrcUpdate) => WriteValues();

        public override void ToggleSettingsVisible()
        {
            Model.IsSettingVisible = !Model.IsSettingVisible;
            PropagateModelChange(Model);
        }
    }
}
