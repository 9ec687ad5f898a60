namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// The controller of a Kummenberg board, which also switches the board's modes for updates.
    /// </summary>
    public interface ISpecificKummenbergDeviceController : ISpecificDeviceController
    {
        bool GoToDfuMode();

        bool ChangeModeToPro();

        bool ChangeModeToSimple();

        string GetElectronicSerialNumber();
    }
}
