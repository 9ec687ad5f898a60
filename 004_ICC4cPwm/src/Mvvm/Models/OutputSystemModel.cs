/*
 * Holds the output system widget's settings: a current limit, an averaging period and sum limit, a
 * cooldown period, an output-disabled flag and whether real-time input is enabled, all from the
 * constructor.
 */
using GeneralModuleUi.Mvvm.Module.Model;

namespace ICC_4c_Pwm.Mvvm.Models
{
    public class OutputSystemModel : AbstractWidgetModel
    {
        public bool IsRealTimeInputEnabled { get; set; }

        public float CurrentLimit { get; set; }

        public float AverageLimitPeriod { get; set; }

        public float AverageLimitSum { get; set; }

        public float CooldownPeriod { get; set; }

        public bool OutputDisabled { get; set; }

        /// <summary>
        /// The action list goes to the base widget model; every other argument fills its like-named
        /// property.
        /// </summary>
        public OutputSystemModel(ActionButtonContextMenuItem[] actionList, bool isRealTimeInputEnabled,
            float currentLimit, float averageLimitPeriod, float averageLimitSum, float cooldownPeriod,
            bool outputDisabled) : base(actionList)
        {
            IsRealTimeInputEnabled = isRealTimeInputEnabled;
            CurrentLimit = currentLimit;
            AverageLimitPeriod = averageLimitPeriod;
            AverageLimitSum = averageLimitSum;
            CooldownPeriod = cooldownPeriod;
            OutputDisabled = outputDisabled;
        }
    }
}
