namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// Connects to an electronic on a port and keeps the connection.
    /// </summary>
    public interface IDeviceController
    {
        bool Connect(IDevicePort port);

        /// <summary>With cleanUp, the device is first put back in its normal state.</summary>
        void Disconnect(bool cleanUp);

        bool IsConnected();

        bool Reconnect();

        void CleanUpDevice();
    }
}
