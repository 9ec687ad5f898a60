/*
 * Holds the state of a board EEPROM widget: an observable collection of parameters, a second list
 * of parameters passed in beside it, and a progress-visibility flag. The constructor sets all
 * three, and each can be changed later.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GeneralModuleUi.Mvvm.Module.Model;
using Prism.Mvvm;

namespace ICC_4c_Pwm.Mvvm.Models
{
    public class BoardEepromModel : AbstractWidgetModel
    {
        public BoardEepromModel(ActionButtonContextMenuItem[] actionList,
            ObservableCollection<EepromParameter> eepromPairs, List<EepromParameter> unchangedEepromPairs,
            bool isProgressVisible) : base(actionList)
        {
            EepromPairs = eepromPairs;
            UnchangedEepromPairs = unchangedEepromPairs;
            IsProgressVisible = isProgressVisible;
        }

        public ObservableCollection<EepromParameter> EepromPairs { get; set; }

        public List<EepromParameter> UnchangedEepromPairs { get; set; }

        public bool IsProgressVisible { get; set; }
    }
}
