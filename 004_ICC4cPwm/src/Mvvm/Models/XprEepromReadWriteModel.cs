/*
 * Configures the shared XPR EEPROM read/write model for this board and adds no members. Row
 * collections, paging values and the decoded EEPROM structure all pass to the base.
 */
using System.Collections.ObjectModel;
using ICC_4c_Pwm.Mvvm.Models;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralXprActuatorsModule.Mvvm.Models;
using GeneralXprActuatorsModule.Services.EepromDecoders;

namespace ICC_4c_Pwm.Mvvm.Models
{
    public class XprEepromReadWriteModel : AbstractXprEepromReadWriteModel
    {
        /// <summary>
        /// Between the row count and decodedEeprom, the base also receives a fixed 0 and true,
        /// which callers cannot change.
        /// </summary>
        public XprEepromReadWriteModel(ActionButtonContextMenuItem[] actionList,
            ObservableCollection<EepromDataRow> eepromData, ObservableCollection<EepromDataRow> renderedEepromData,
            bool isSettingVisible, bool isRwFinished, int eepromDataPageOffset,
            int eepromDataRowsPerPage, int eepromDataNumberOfRows, XprEepromStructure decodedEeprom) : base(
                actionList, eepromData, renderedEepromData,
            isSettingVisible, isRwFinished, eepromDataPageOffset,
            eepromDataRowsPerPage, eepromDataNumberOfRows, 0, true, decodedEeprom)
        {
        }
    }
}
