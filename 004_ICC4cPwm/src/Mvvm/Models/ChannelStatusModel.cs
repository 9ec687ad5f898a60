/*
 * Holds a channel status widget's per-channel current and voltage arrays and two flags choosing
 * whether currents and voltages are checked.
 */
using GeneralModuleUi.Mvvm.Module.Model;

namespace ICC_4c_Pwm.Mvvm.Models
{
    public class ChannelStatusModel : AbstractWidgetModel
    {
        public ChannelStatusModel(ActionButtonContextMenuItem[] actionList, float[] currents,
            float[] voltages, bool isCurrentChecked, bool isVoltageChecked) : base(actionList)
        {
            // Arrays are stored by reference, so the caller's later writes to them show here.
            Currents = currents;
            Voltages = voltages;
            IsCurrentChecked = isCurrentChecked;
            IsVoltageChecked = isVoltageChecked;
        }

        public float[] Currents { get; set; }

        public float[] Voltages { get; set; }

        public bool IsCurrentChecked { get; set; }

        public bool IsVoltageChecked { get; set; }
    }
}
