using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GeneralLensesModule.Services;
using GeneralModuleUi;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using GeneralModuleUi.Services;
using GeneralXprActuatorsModule.Mvvm.Models;
using GeneralXprActuatorsModule.Services.EepromDecoders;
using Unity;

namespace GeneralXprActuatorsModule.Mvvm.ViewExecutors
{
    /// <summary>
    /// The values are the shared menu item ids, so ExecuteMenuItem can cast the id straight to this
    /// enum. Other ids match no case and do nothing.
    /// </summary>
    public enum EGeneralEepromContextMenu
    {
        Import = GeneralModuleUiConstants.ImportFileMenuItemId,
        Export = GeneralModuleUiConstants.ExportFileMenuItemId,
        ExportReadableForm = GeneralModuleUiConstants.ExportReadableFormMenuItemId,
    }

    /// <summary>
    /// Reads, writes, imports and exports the EEPROM of an XPR actuator; what is read is decoded
    /// and its checksum checked, and a write can put the new checksum in.
    /// </summary>
    public abstract class AbstractXprEepromReadWriteViewExecutor<TModel> : AbstractGeneralEepromReadWriteExecutor<TModel>
        where TModel : AbstractXprEepromReadWriteModel
    {
        [Dependency]
        public IEepromStructureManager EepromStructureManager { protected get; set; }

        [Dependency]
        public ILensEepromImportExportManager EepromImportExportManager { protected get; set; }

        protected AbstractXprEepromReadWriteViewExecutor()
            : base(AbstractXprEepromStructureDecoderV14.Size, GeneralModuleUiConstants.BytesPerEepromRow, 500, AbstractXprEepromStructureDecoderV14.Size)
        {
        }

        public override void ExecuteMenuItem(int actionItemId)
        {
            switch ((EGeneralEepromContextMenu) actionItemId)
            {
                case EGeneralEepromContextMenu.Import:
                    // null means no file was chosen, and then the table is left as it is.
                    var rows = EepromImportExportManager.ImportEeprom(EepromRowLength);
                    if (rows != null)
                    {
                        DispatchChangeEepromDataAction(rows.ToList());
                    }
                    break;
                case EGeneralEepromContextMenu.Export:
                    ShowExportFailOrSuccessNotification(EepromImportExportManager.ExportEeprom(Model.EepromData));
                    break;
                case EGeneralEepromContextMenu.ExportReadableForm:
                    ShowExportFailOrSuccessNotification(EepromImportExportManager.ExportReadableEeprom(Model.EepromData));
                    break;
            }
        }

        /// <summary>
        /// Rows are sorted by Index, so their order in the table does not matter. A duplicated
        /// index contributes its bytes twice and shifts every later byte.
        /// </summary>
        private static byte[] Bytes(IEnumerable<EepromDataRow> rows) => rows.OrderBy(row => row.Index).SelectMany(row => row.Bytes).ToArray();

        protected override void DispatchChangeEepromDataAction(List<EepromDataRow> eepromData)
        {
            Model.EepromData = new ObservableCollection<EepromDataRow>(eepromData);
            // The shown page is cut from the new data at the current offset. If the data is now
            // shorter than the offset, the page is empty.
            Model.RenderedEepromData = new ObservableCollection<EepromDataRow>(eepromData.Skip(Model.EepromDataPageOffset).Take(Model.EepromDataRowsPerPage));
            Model.EepromDataNumberOfRows = eepromData.Count;
            PropagateModelChange(Model);
        }

        public override bool IsEepromCrcValid(List<EepromDataRow> eepromData)
        {
            // "as" gives null when the structure is not an XprEepromStructure. Then the previous
            // decoded EEPROM is kept, and its CRC is the one checked.
            Model.DecodedEeprom = EepromStructureManager.InitializeStructure(Bytes(eepromData)) as XprEepromStructure ?? Model.DecodedEeprom;
            return EepromStructureManager.CheckEepromCrc(Model.DecodedEeprom);
        }

        public override List<EepromDataRow> GetEepromDataWithUpdatedCrcAfterWrite() => GetEepromRow(MaxEepromIndex / EepromRowLength, 0).ToList();

        public override void WriteNewEepromValuesWithCrc(bool isCrcUpdate)
        {
            var first = Model.EepromData.FirstOrDefault(row => row.Index == 0);
            // Without a row at index 0 no checksum is put in, but the values are still written.
            if (isCrcUpdate && first != null)
            {
                var checksum = System.BitConverter.GetBytes(AbstractXprEepromStructureDecoderV14.Checksum(Bytes(Model.EepromData)));
                // Bytes of the row in Model.EepromData are changed in place before WriteValues is
                // called, so row 0 needs at least four bytes. Only the first two bytes from
                // BitConverter go in; on a little-endian machine that is the low byte first.
                first.Bytes[2] = checksum[0];
                first.Bytes[3] = checksum[1];
            }

            WriteValues();
        }

        public override void ToggleSettingsVisible()
        {
            Model.IsSettingVisible = !Model.IsSettingVisible;
            PropagateModelChange(Model);
        }
    }
}
