namespace EepromDecodersModule.Dto
{
    /// <summary>
    /// One decoded field of an EEPROM: its name and value.
    /// </summary>
    public class EepromValue
    {
        private readonly object _value;

        public EepromValue(string name, object value)
        {
            Name = name;
            _value = value;
        }

        public string Name { get; }

        public object GetValue()
        {
            return _value;
        }
    }
}
