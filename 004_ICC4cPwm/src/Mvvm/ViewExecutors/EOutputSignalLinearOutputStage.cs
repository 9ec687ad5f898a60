/*
 * Names four output-stage settings: two average limits, a current limit and a cooldown period.
 */
namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    public enum EOutputSignalLinearOutputStage
    {
        AverageLimitPeriod, 
        CurrentLimit, 
        AverageLimitSum, 
        CooldownPeriod
    }
}
