/*
 * Value kinds an EEPROM parameter can take, including a multiple-choice kind.
 */
namespace ICC_4c_Pwm.Mvvm.Models
{
    public enum EEepromParameterType
    {
        Int,
        Float,
        String,
        Byte,
        Bool,
        MultiChoice
    }
}
