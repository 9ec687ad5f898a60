using System.Collections.Immutable;
using EvmeVo.Dtos;

namespace EvmeVo.Services
{
    /// <summary>
    /// Supplies the electronics when none is found on the ports, as development mode does.
    /// </summary>
    public interface IElectronicProvider
    {
        ImmutableList<DeviceDetailDto> ProvideElectronics(ImmutableList<DeviceDetailDto> devices);

        bool IsConnected(bool success);
    }
}
