namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// A system of a device (input signal, output, EEPROM ...), known by its id.
    /// </summary>
    public interface IDeviceSystem
    {
        long Id { get; }
    }
}
