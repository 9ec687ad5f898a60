/*
 * Four assertion conditions with fixed values, zero through three.
 */
namespace ICC_4c_Pwm.Annotations
{
    public enum AssertionConditionType
    {
        IS_TRUE= 0,
        IS_FALSE= 1,
        IS_NULL= 2,
        IS_NOT_NULL= 3,
    }
}
