/*
 * Update utilities for devices flashed in DFU mode. Each one names the electronic types it accepts
 * and the command arguments it needs. ClassH matches a device by type when its subtype is null and
 * sets its own boot-address option and restart command. ClassHThroughCom extends ClassH for a
 * subtype, lists COM ports as DFU devices and leaves DFU mode with a start command. ClassJ matches
 * by type and needs no restart. Every command process is built by
 * GetDfuSeDemoCommandProcessStartInfo from the base class.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using OptoProductModuleApi.Device;
using BelnoVia.Dto;
using EvmeVo.Services;
using OptoProductModuleApi.Dtos;
using Unity;

namespace BelnoVia.Services
{
    /// <summary>
    /// Can update components that are on ClassH, that require user switching on/off the device in dfu mode and using ComPort for connection.
    /// </summary>
    public class UpdateUtilityKummenbergDfuModeWithHexFileClassHThroughCom : UpdateUtilityKummenbergDfuModeWithHexFileClassH
    {
        [Dependency]
        public IConnectedInterfacesManager ConnectedInterfacesManager { private get; set; }
        [Dependency]
        public IComportManager ComportManager { private get; set; }

        /// <summary>
        /// Matched against the subtype, while ClassH matches the type.
        /// </summary>
        private readonly List<string> _supportedElectronics = new List<string>{"ECC-1C"};

        public override List<string> GetSupportedElectronic()
        {
            return _supportedElectronics;
        }

        public override bool IsSupportedRequiredUpdateManager(EntityId electronicId)
        {
            // The device found by GetDevicePortFromId is dereferenced without a null check.
            var electronic = GetDevicePortFromId(electronicId);
            return _supportedElectronics.Contains(electronic.Properties.Type.SubType);
        }

        public override bool IsSupportedRequiredUpdateManager(string electronicType)
        {
            return _supportedElectronics.Contains(electronicType);
        }

        public override IEnumerable<DfuDevice> GetDfuDevices()
        {
            // Every COM port is offered, with its name used as both id and display name.
            return ComportManager.GetAllComPorts().Select(com=>new DfuDevice(com.Name, com.Name));
        }

        protected override DfuDevice GetDeviceInDfu(EntityId electronicId)
        {
            var comport = ConnectedInterfacesManager.GetPort(electronicId);
            // Returns null when the electronic has no port. The id is the port name and the
            // display name is the electronic's name.
            return comport == null ? null : new DfuDevice(comport.Name, electronicId.Name);
        }

        /// <summary>
        /// Runs the tool and blocks until it exits, then waits a fixed 3 seconds. Success means
        /// exit code 0.
        /// </summary>
        public override bool GetDeviceFromDfuMode(DfuDevice device)
        {

            var process = new Process {StartInfo = GetDfuSeDemoCommandProcessStartInfo($"-c port={device.Id} --start 0x8000008", false)};
            process.Start();

            process.WaitForExit();

            Thread.Sleep(3000);
            return process.ExitCode == 0;
        }
    }

    /// <summary>
    /// Can update components that are on ClassH, that require user switching on/off the device in dfu mode.
    /// </summary>
    public class UpdateUtilityKummenbergDfuModeWithHexFileClassH : AbstractUpdateUtilityKummenbergDfuModeWithHexFile
    {
        /// <summary>
        /// Matched against the type only, and only for devices without a subtype.
        /// </summary>
        private readonly List<string> _supportedElectronics = new List<string>{"ICC-4C"};

        public override bool IsSupportedRequiredUpdateManager(EntityId electronicId)
        {
            var electronic = GetDevicePortFromId(electronicId);
            // Requiring a null subtype keeps subtyped devices for the COM subclass, which checks
            // SubType instead.
            return _supportedElectronics.Contains(electronic.Properties.Type.Type) && electronic.Properties.Type.SubType == null;
        }

        public override List<string> GetSupportedElectronic()
        {
            return _supportedElectronics;
        }

        protected override string GetBootAddressArguments(DfuDevice device)
        {
            // The leading space lets the result be appended to other tool arguments. The port is
            // the DFU device's id.
            return $" -c port={device.Id} -ob BOOT_CM7_ADD0=0x0800";
        }

        protected override void RestartDeviceIfNeeded(DfuDevice device)
        {
            // Waits for the tool to exit, but its exit code is not checked here.
            var process = new Process { StartInfo = GetDfuSeDemoCommandProcessStartInfo($"-c port={device.Id} --start 0x08000123", false) };
            process.Start();

            process.WaitForExit();
        }

        public override bool IsSupportedRequiredUpdateManager(string electronicType)
        {
            return _supportedElectronics.Contains(electronicType);
        }
    }


    /// <summary>
    /// Can update components that are on ClassJ, that require user switching on/off the device in dfu mode.
    /// </summary>
    public class UpdateUtilityKummenbergDfuModeWithHexFileClassJ : AbstractUpdateUtilityKummenbergDfuModeWithHexFile
    {
        /// <summary>
        /// Matched against the type, and the subtype is ignored.
        /// </summary>
        private readonly List<string> _supportedElectronics = new List<string> { "MR-E-2","XPR-Driver" };

        public override List<string> GetSupportedElectronic()
        {
            return _supportedElectronics;
        }

        public override bool IsSupportedRequiredUpdateManager(EntityId electronicId)
        {
            var electronic = GetDevicePortFromId(electronicId);
            return _supportedElectronics.Contains(electronic.Properties.Type.Type);
        }

        protected override string GetBootAddressArguments(DfuDevice device)
        {
            return $" -c port={device.Id} -ob BOOT_ADD0=0x80";
        }

        protected override void RestartDeviceIfNeeded(DfuDevice device)
        {
            //not needed for this revision
        }

        public override bool IsSupportedRequiredUpdateManager(string electronicType)
        {
            return _supportedElectronics.Contains(electronicType);
        }
    }
}
