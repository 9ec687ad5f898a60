/*
 * Configures the shared lens EEPROM read/write model for this board and adds nothing of its own.
 * Paging values, row counts and the raw and rendered row collections all pass to the base.
 */
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using GeneralLensesModule.Mvvm.Models;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralXprActuatorsModule.Services.EepromDecoders;

namespace ICC_4c_Pwm.Mvvm.Models
{
    public class LensEepromReadWriteModel : AbstractLensEepromReadWriteModel
    {
        /// <summary>
        /// The base also gets two fixed arguments, 0 and true, that callers cannot set.
        /// </summary>
        public LensEepromReadWriteModel(ActionButtonContextMenuItem[] actionList, ObservableCollection<EepromDataRow> eepromData, ObservableCollection<EepromDataRow> renderedEepromData,
            bool isSettingVisible, bool isRwFinished, int eepromDataPageOffset,
            int eepromDataRowsPerPage, int eepromDataNumberOfRows)
                : base(actionList, eepromData, renderedEepromData,
                    isSettingVisible, isRwFinished, eepromDataPageOffset, eepromDataRowsPerPage,
                    eepromDataNumberOfRows, 0, true)
        {
        }
    }
}
