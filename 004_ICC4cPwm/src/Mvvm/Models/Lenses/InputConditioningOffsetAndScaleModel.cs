/*
 * Holds the offset and scale used for input conditioning and whether real-time input is enabled,
 * all taken from the constructor alongside the action list for the base widget model.
 */
using GeneralModuleUi.Mvvm.Module.Model;

namespace ICC_4c_Pwm.Mvvm.Models.Lenses
{
    public class InputConditioningOffsetAndScaleModel : AbstractWidgetModel
    {
        public float Offset { get; set; }

        public float Scale { get; set; }

        public bool IsRealTimeInputEnabled { get; set; }
        public InputConditioningOffsetAndScaleModel(ActionButtonContextMenuItem[] actionList, float offset, float scale, bool isRealTimeInputEnabled) : base(actionList)
        {
            IsRealTimeInputEnabled = isRealTimeInputEnabled;
            Offset = offset;
            Scale = scale;
        }
    }
}
