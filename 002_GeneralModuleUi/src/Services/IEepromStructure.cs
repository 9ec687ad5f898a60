namespace GeneralModuleUi.Services {
    /// <summary>
    /// The decoded contents of a device EEPROM.
    /// </summary>
    public interface IEepromStructure {
    }
}
