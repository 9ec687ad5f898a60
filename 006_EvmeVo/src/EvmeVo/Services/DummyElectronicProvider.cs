/*
 * Stands in as an electronic provider. Real device lists pass through unchanged, and an empty list
 * is replaced by a fixed set of five fake devices. IsConnected reports a connection for any input.
 */
using EvmeVo.Dtos;
using EvmeVo.Holders;
using EvmeVo.KnowledgeBase;
using OptoProductModuleApi;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using Unity;
using System.Collections.Immutable;
using System.Linq;

namespace EvmeVo.Services
{
    public class DummyElectronicProvider : IElectronicProvider
    {
        public ImmutableList<DeviceDetailDto> ProvideElectronics(ImmutableList<DeviceDetailDto> devices)
        {
            // A non-empty list is returned as it is, so dummies are never mixed with real devices.
            if (!devices.IsEmpty)
                return devices;

            return CreateDummyDevices();
        }

        /// <summary>
        /// The argument is ignored and true is returned in every case.
        /// </summary>
        public bool IsConnected(bool success)
        {
            return true;
        }

        /// <summary>
        /// Builds five devices on COM ports 3 to 7, all using the first vendor and product id pair
        /// from OptoVidPidList, so First throws if that list is empty. Each state's id repeats its
        /// serial number. The device on port 5 passes ICC-4C as the first ElectronicType argument
        /// and ECC-1C as the second.
        /// </summary>
        private ImmutableList<DeviceDetailDto> CreateDummyDevices()
        {
            return ImmutableList.Create(
                new DeviceDetailDto(
                    new ComPort(3, EvmeVoConstants.OptoVidPidList.First().Item1, EvmeVoConstants.OptoVidPidList.First().Item2),
                    new ElectronicItemState("DVLP1234", new ElectronicProperties(new ElectronicType("MR-E-2", null), "DVLP1234"), null, false)),
                new DeviceDetailDto(
                    new ComPort(4, EvmeVoConstants.OptoVidPidList.First().Item1, EvmeVoConstants.OptoVidPidList.First().Item2),
                    new ElectronicItemState("ICC4C123", new ElectronicProperties(new ElectronicType("ICC-4C", null), "ICC4C123"), null, false)),
                new DeviceDetailDto(
                    new ComPort(5, EvmeVoConstants.OptoVidPidList.First().Item1, EvmeVoConstants.OptoVidPidList.First().Item2),
                    new ElectronicItemState("ECC1C123", new ElectronicProperties(new ElectronicType("ICC-4C", "ECC-1C"), "ECC1C123"), null, false)),

                new DeviceDetailDto(
                    new ComPort(6, EvmeVoConstants.OptoVidPidList.First().Item1, EvmeVoConstants.OptoVidPidList.First().Item2),
                    new ElectronicItemState("GARD1234", new ElectronicProperties(new ElectronicType("Gardasoft-Driver", null), "GARD1234"), null, false)),
                new DeviceDetailDto(
                    new ComPort(7, EvmeVoConstants.OptoVidPidList.First().Item1, EvmeVoConstants.OptoVidPidList.First().Item2),
                    new ElectronicItemState("ABCD4567", new ElectronicProperties(new ElectronicType("XPR-Driver", null), "ABCD4567"), null, false))
            );
        }
    }
}
