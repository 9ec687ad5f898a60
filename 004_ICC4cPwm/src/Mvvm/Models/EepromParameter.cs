/*
 * Represents one EEPROM parameter as a bindable key and value. ToString shows the value as text,
 * SetValue parses text back according to the declared type, and CallSetAction hands the value to
 * an optional callback.
 */
using System;
using Prism.Mvvm;

namespace ICC_4c_Pwm.Mvvm.Models
{
    public class EepromParameter : BindableBase
    {
        private object _value;

        public string Key { get; }

        public bool IsReadOnly { get; }

        public EEepromParameterType Type { get; }

        public string[] Options { get; }

        public object Value
        {
            get => _value;
            set
            {
                // This compares object references, so a new boxed number equal to the old one
                // still reaches SetProperty, which makes the final change check.
                if (_value != value)
                {
                    SetProperty(ref _value, value);
                }
            }
        }

        public override string ToString()
        {
            switch (Type)
            {
                case EEepromParameterType.Byte:
                    // Needs Value to hold a boxed byte; 10 prints as "0x0A".
                    return "0x" + ((byte)Value).ToString("X2");
                default:
                    return Value.ToString();
            }
        }

        public void SetValue(string value)
        {
            switch (Type)
            {
                case EEepromParameterType.Byte:
                    // Strips every leading '0', 'x' and 'X' but a last '0', so "0x0A" becomes "A"
                    // and "0x00" becomes "0".
                    value = value.TrimStart('0', 'x', 'X').PadLeft(value.EndsWith("0") ? 1 : 0, '0');

                    // More than two hex digits cannot fit a byte: "0x1FF" trims to "1FF" and is
                    // rejected.
                    if (value.Length > 2)
                    {
                        throw new FormatException();
                    }

                    // Hex digits only; any other character makes int.Parse throw FormatException.
                    Value = (byte)int.Parse(value, System.Globalization.NumberStyles.HexNumber);
                    break;

                case EEepromParameterType.String:
                    Value = value;
                    break;

                case EEepromParameterType.Float:
                    // float.Parse and int.Parse use the current culture's number format.
                    Value = float.Parse(value);
                    break;

                case EEepromParameterType.Int:
                    Value = int.Parse(value);
                    break;
                case EEepromParameterType.MultiChoice:
                    Value = value;
                    break;
                // Text input leaves a Bool parameter's Value unchanged.
                case EEepromParameterType.Bool:
                    break;
                default:
                    Value = value;
                    break;
            }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is EepromParameter))
            {
                return false;
            }

            var other = (EepromParameter)obj;

            // Options and SetAction take no part in equality; a null Value here throws.
            return Value.Equals(other.Value) && IsReadOnly.Equals(other.IsReadOnly) && Key.Equals(other.Key) && Type.Equals(other.Type);
        }

        public EepromParameter(string key, object value, bool isReadOnly, EEepromParameterType type, Action<object> setAction = null, string[] options = null)
        {
            Key = key;
            Value = value;
            IsReadOnly = isReadOnly;
            Type = type;
            SetAction = setAction;
            Options = options;
        }

        public Action<object> SetAction { get; set; }

        public void CallSetAction()
        {
            // Does nothing when no action was supplied.
            SetAction?.Invoke(Value);
        }
    }
}
