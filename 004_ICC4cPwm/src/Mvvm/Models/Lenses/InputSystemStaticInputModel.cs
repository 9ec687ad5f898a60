/*
 * Widget model for a static input value and its unit type, with no context menu items. The
 * constructor sets only the value and unit; the real-time flag, focal power model, unknown-XPR
 * flag and minimum current step keep their defaults until they are assigned.
 */
using System;
using GeneralModuleUi.Mvvm.Module.Model;
using ICC4cPwmSdk.Dtos;

namespace ICC_4c_Pwm.Mvvm.Models.Lenses
{
    public class InputSystemStaticInputModel : AbstractWidgetModel
    {
        public InputSystemStaticInputModel(float staticValue, EICC4cPwmUnitType selectedOption) : base(Array.Empty<ActionButtonContextMenuItem>())
        {
            StaticValue = staticValue;
            SelectedOption = selectedOption;
        }

        public float StaticValue { get; set; }

        public EICC4cPwmUnitType SelectedOption { get; set; }

        public bool IsRealTime { get; set; }

        public InputSystemFocalPowerModel InputSystemFocalPowerModel { get; set; }

        public bool IsUnknownXpr { get; set; }

        public float MinimumCurrentStep { get; set; }
    }
}
