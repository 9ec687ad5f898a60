using System.Collections.ObjectModel;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralXprActuatorsModule.Services.EepromDecoders;

namespace GeneralXprActuatorsModule.Mvvm.Models
{
    /// <summary>
    /// The EEPROM table of an XPR actuator with its decoded contents.
    /// </summary>
    public abstract class AbstractXprEepromReadWriteModel : AbstractEepromReadWriteModel
    {
        protected AbstractXprEepromReadWriteModel(ActionButtonContextMenuItem[] actionList, ObservableCollection<EepromDataRow> eepromData,
            ObservableCollection<EepromDataRow> renderedEepromData, bool isSettingVisible, bool isRwFinished, int eepromDataPageOffset,
            int eepromDataRowsPerPage, int eepromDataNumberOfRows, double progress, bool isDoNotTurnOffMessageCollapsed, XprEepromStructure decodedEeprom)
            : base(actionList, eepromData, renderedEepromData, isSettingVisible, isRwFinished, eepromDataPageOffset, eepromDataRowsPerPage,
                eepromDataNumberOfRows, progress, isDoNotTurnOffMessageCollapsed)
        {
            DecodedEeprom = decodedEeprom;
        }

        /// <summary>
        /// Settable because the view executor replaces it on each CRC check. It keeps the old value
        /// when the bytes do not decode to an XprEepromStructure.
        /// </summary>
        public XprEepromStructure DecodedEeprom { get; set; }
    }
}
