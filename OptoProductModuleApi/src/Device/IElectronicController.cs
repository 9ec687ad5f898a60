using OptoProductModuleApi.Dtos;

namespace OptoProductModuleApi.Device
{
    /// <summary>
    /// A controller of an electronic board, which knows the board it drives.
    /// </summary>
    public interface IElectronicController
    {
        ElectronicProperties ElectronicsType { get; }
    }
}
