namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// The connection of a controller to its device.
    /// </summary>
    public interface IDeviceController
    {
        bool Connect(IDevicePort port);

        void Disconnect(bool cleanUp);

        bool IsConnected();

        bool Reconnect();

        void CleanUpDevice();
    }
}
