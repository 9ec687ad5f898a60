/*
 * Bit flags for collection access; UpdatedContent sets bits 0x2 and 0x4, value 6.
 */
using System;

namespace ICC_4c_Pwm.Annotations
{
    [Flags]
    public enum CollectionAccessType
    {
        None= 0x0,
        Read= 0x1,
        ModifyExistingContent= 0x2,
        UpdatedContent = ModifyExistingContent | 0x4,
    }
}
