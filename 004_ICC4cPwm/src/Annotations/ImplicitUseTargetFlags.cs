/*
 * Bit flags for implicit-use targets; WithMembers is 1|2 = 3, and Default equals Itself.
 */
using System;

namespace ICC_4c_Pwm.Annotations
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,
        Itself = 1,
        Members= 2,
        WithMembers = Itself | Members,
        WithInheritors= 4,
    }
}
