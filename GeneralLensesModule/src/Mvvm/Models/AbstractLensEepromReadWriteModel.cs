using System.Collections.ObjectModel;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.Model;

namespace GeneralLensesModule.Mvvm.Models
{
    /// <summary>
    /// The EEPROM table of a lens.
    /// </summary>
    public abstract class AbstractLensEepromReadWriteModel : AbstractEepromReadWriteModel
    {
        /// <summary>
        /// Adds nothing to the base model. It only narrows which models the lens EEPROM executors
        /// accept through their TModel constraint.
        /// </summary>
        protected AbstractLensEepromReadWriteModel(ActionButtonContextMenuItem[] actionList, ObservableCollection<EepromDataRow> eepromData,
            ObservableCollection<EepromDataRow> renderedEepromData, bool isSettingVisible, bool isRwFinished, int eepromDataPageOffset,
            int eepromDataRowsPerPage, int eepromDataNumberOfRows, double progress, bool isDoNotTurnOffMessageCollapsed)
            : base(actionList, eepromData, renderedEepromData, isSettingVisible, isRwFinished, eepromDataPageOffset, eepromDataRowsPerPage,
                eepromDataNumberOfRows, progress, isDoNotTurnOffMessageCollapsed)
        {
        }
    }
}
