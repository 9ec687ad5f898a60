/*
 * Holds the control mode selected for a widget, one EIcc4cControlModeSystems value, with the
 * action list passed to the base widget model.
 */
using GeneralModuleUi.Mvvm.Module.Model;
using ICC4cPwmSdk.Dtos;

namespace ICC_4c_Pwm.Mvvm.Models.Lenses
{
    public class ControlModeModel : AbstractWidgetModel
    {
        public ControlModeModel(ActionButtonContextMenuItem[] actionList, EIcc4cControlModeSystems selectedMode) :
            base(actionList)
        {
            SelectedMode = selectedMode;
        }

        public EIcc4cControlModeSystems SelectedMode { get; set; }
    }
}
