namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// The controller of one kind of electronic.
    /// </summary>
    public interface ISpecificDeviceController
    {
    }
}
