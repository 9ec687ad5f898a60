/*
 * Drives firmware updates of devices in USB DFU mode. It runs a bundled command-line programmer as
 * a child process and maps its results to EUpdateStatus. UpdateFirmware first checks the hex path
 * and finds a device, either the one passed in or the last one listed by GetDfuDevices. It then
 * runs the flash command and always runs the leave-DFU command before translating the exit code.
 * Device discovery runs a list command and parses its standard output by fixed line positions.
 * Subclasses supply the supported electronics, the arguments for leaving DFU mode, and any restart
 * after that step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using log4net;
using Microsoft.Win32;
using BelnoVia.Dto;
using EvmeVo.Dtos;
using EvmeVo.Services;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using Unity;

namespace BelnoVia.Services
{
    public abstract class AbstractUpdateUtilityKummenbergDfuModeWithHexFile : IUpdateUtility
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private IProductManager _productManager;

        /// <summary>
        /// Setter-only property for Unity injection; _productManager stays null until the container
        /// sets it, and GetDevicePortFromId depends on it.
        /// </summary>
        [Dependency]
        public IProductManager ProductManager
        {
            set { _productManager = value; }
        }

        /// <summary>
        /// Called after the leave-DFU process has exited, inside the same try block, so an
        /// exception thrown here makes GetDeviceFromDfuMode return false.
        /// </summary>
        protected abstract void RestartDeviceIfNeeded(DfuDevice device);

        public abstract bool IsSupportedRequiredUpdateManager(string electronicType);

        public abstract List<string> GetSupportedElectronic();

        public abstract bool IsSupportedRequiredUpdateManager(EntityId electronicId);

        /// <summary>
        /// Supplies the complete argument string for the leave-DFU run, because GetCommandArguments
        /// passes it through unchanged.
        /// </summary>
        protected abstract string GetBootAddressArguments(DfuDevice device);


        public string GetUpdateFilePath()
        {
            
            var fileDialog = new OpenFileDialog
            {
                DefaultExt = ".hex",
                Filter = "Firmware-files (.hex)|*.hex",
                CheckPathExists = true
            };

            // ShowDialog returns a nullable bool, so both cancel (false) and no result (null) give
            // null here, which UpdateFirmware reports as FilePathMissingError.
            if (fileDialog.ShowDialog() != true)
            {
                return null;
            }

            return fileDialog.FileName;
        }

        public EUpdateStatus UpdateFirmware(string path, EntityId electronicId = null, DfuDevice device = null)
        {
            if (string.IsNullOrEmpty(path))
            {
                return EUpdateStatus.FilePathMissingError;
            }

            // Also rejects files whose extension is not exactly ".hex"; the comparison is
            // case-sensitive, so "FW.HEX" gives FileNotExistError.
            if (!CheckIfFileExists(path))
            {
                return EUpdateStatus.FileNotExistError;
            }

            // A device passed in by the caller skips discovery and its three-second wait;
            // otherwise GetDeviceInDfu picks one.
            device = device ?? GetDeviceInDfu(electronicId);

            if (device == null)
            {
                return EUpdateStatus.NoDfuDevice;
            }

            Logger.Info("Firmware update started " + $"(ID: {device.Id}, Name: {device.Name}!");

            var resultUpdateProcess = UpdateFirmwareProcess(path, device);

            // Runs whether or not the flash succeeded, so the device is asked to leave DFU mode
            // even after a failed update; its bool result is ignored.
            GetDeviceFromDfuMode(device);

            return AnalyzeExitCode(resultUpdateProcess);
        }

        /// <summary>
        /// Returns the programmer's exit code, or -1 if starting or reading the process throws,
        /// which AnalyzeExitCode maps to UpdateError like any other non-zero code.
        /// </summary>
        private int UpdateFirmwareProcess(string path, DfuDevice device)
        {
            var process = InitializeUpdateProcess(path, device);

            try
            {
                process.Start();

                // Output is redirected and read to the end before waiting, so the pipe cannot
                // fill and block the process.
                var standardOut = process.StandardOutput.ReadToEnd();
                
                process.WaitForExit();
                // Only a failure logs the captured programmer output; success logs just the device
                // id and name.
                if (process.ExitCode != 0)
                {
                    Logger.Error("Firmware update failed: " + Environment.NewLine + standardOut);
                }
                else
                {
                    Logger.Info("Firmware update finished " + $"(ID: {device.Id}, Name: {device.Name}!");
                }

                return process.ExitCode;
            }
            catch
            {
                return -1;
            }
        }

        private EUpdateStatus AnalyzeExitCode(int exitCode)
        {
            if (exitCode != 0)
            {
                return EUpdateStatus.UpdateError;
            }

            return EUpdateStatus.UpdateSuccess;
        }

        private Process InitializeUpdateProcess(string path, DfuDevice device)
        {
            return new Process
            {
                StartInfo = GetDfuSeDemoCommandProcessStartInfo(GetCommandArguments(EUpdateOperations.UpdateFirmware, path, device), true)
            };
        }

        /// <summary>
        /// Waits three seconds before listing, then takes the last device in the programmer's
        /// listing order; this base version does not use electronicId. LastOrDefault enumerates the
        /// whole lazy sequence and yields null when no device is found.
        /// </summary>
        protected virtual DfuDevice GetDeviceInDfu(EntityId electronicId)
        {
            Thread.Sleep(3000);

            return GetDfuDevices().LastOrDefault();
        }

        /// <summary>
        /// Output is not redirected for this run, and the exit code is not checked. True therefore
        /// means only that the process started and ended without an exception; the false path skips
        /// the trailing three-second wait.
        /// </summary>
        public virtual bool GetDeviceFromDfuMode(DfuDevice device)
        {
            var process = InitializeGetFromDfuProcess(device);

            try
            {
                process.Start();
                process.WaitForExit();
                RestartDeviceIfNeeded(device);
            }
            catch
            {
                return false;
            }

            Thread.Sleep(3000);

            return true;
        }

        /// <summary>
        /// The cast throws InvalidCastException for a controller that is not an
        /// ISpecificKummenbergDeviceController.
        /// </summary>
        public bool SwitchDeviceToFwUpdateMode(ISpecificDeviceController controller)
        {
            return ((ISpecificKummenbergDeviceController)controller).GoToDfuMode();
        }

        public bool PostUpdate(ISpecificDeviceController controller)
        {
            // Both calls always run, even if the mode change fails; the result is true only for a
            // true mode change together with a non-null serial number.
            var isValid = ((ISpecificKummenbergDeviceController)controller).ChangeModeToPro();
            var serial = ((ISpecificKummenbergDeviceController)controller).GetElectronicSerialNumber();
            return isValid && serial != null;
        }

        protected ElectronicItemState GetDevicePortFromId(EntityId electronicId)
        {
            // Equals(object, object) copes with a null id; SingleOrDefault returns null when
            // nothing matches and throws if two electronics share the id.
            return _productManager.GetAllElectronics().SingleOrDefault(electronic => Equals(electronic.Id, electronicId));
        }

        private Process InitializeGetFromDfuProcess(DfuDevice device)
        {
            return new Process
            {
                StartInfo =
                    GetDfuSeDemoCommandProcessStartInfo(GetCommandArguments(EUpdateOperations.GetBackFromDfu, null, device), false)
            };
        }

        /// <summary>
        /// Lazy iterator: the list process does not start until enumeration begins, and each device
        /// is parsed from the same reader only as it is requested.
        /// </summary>
        public virtual IEnumerable<DfuDevice> GetDfuDevices()
        {
            var streamReader = GetDfuDemoDevicesStreamReader();

            if (streamReader == null)
            {
                yield break;
            }

            // Consumes the header lines and the count line, so ParseDeviceLine must continue
            // reading from the position this leaves.
            var numberOfDevices = GetNumberOfDfuDevices(streamReader);

            if (numberOfDevices == 0)
            {
                yield break;
            }

            for (var i = 0; i < numberOfDevices; i++)
            {
                yield return ParseDeviceLine(streamReader);
            }
        }

        /// <summary>
        /// Reads the seventh line of the listing. A not-connected message gives 0; otherwise the
        /// tenth space-separated field is parsed as the count. A line whose tenth field is "2"
        /// returns 2, a non-numeric field gives 0, and a line with fewer than ten fields throws
        /// from the array indexer.
        /// </summary>
        private static int GetNumberOfDfuDevices(StreamReader streamReader)
        {
            SkipFirstLines(streamReader);
            var lines = streamReader.ReadLine();
            if (lines == null)
            {
                return 0;
            }

            if (lines.Contains("No STM32 device in DFU mode connected"))
            {
                return 0;
            }

            return int.TryParse(lines.Split(' ')[9], out var x) ? x : 0;
        }

        private static void SkipFirstLines(StreamReader streamReader)
        {
            // The listing's first six lines carry no device data and are discarded.
            for (var i = 0; i < 6; i++)
            {
                streamReader.ReadLine();
            }
        }

        public bool CheckIfFileExists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path) && Path.GetExtension(path).Equals(".hex");
        }

        /// <summary>
        /// Returns the redirected output reader only when the list command exits with code 0. A
        /// failed start or a non-zero exit gives null, which GetDfuDevices treats as no devices.
        /// The reader is handed back unread for the caller to parse.
        /// </summary>
        private StreamReader GetDfuDemoDevicesStreamReader()
        {
            var process = new Process
            {
                StartInfo = GetDfuSeDemoCommandProcessStartInfo(GetCommandArguments(EUpdateOperations.GetDfuDevices, null, null), true)
            };

            try
            {
                process.Start();
                var reader = process.StandardOutput;
                process.WaitForExit();

                return process.ExitCode == 0 ? reader : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Shell execution is turned off because .NET requires that for stream redirection, and no
        /// window is shown. The programmer path is relative, not tied to the assembly location.
        /// </summary>
        protected ProcessStartInfo GetDfuSeDemoCommandProcessStartInfo(string arguments, bool redirectInOut)
        {
            return new ProcessStartInfo
            {
                UseShellExecute = false,
                RedirectStandardOutput = redirectInOut,
                RedirectStandardInput = redirectInOut,
                CreateNoWindow = true,
                Arguments = arguments,
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = "UpdateUtility/UpdateCLI/STM32_Programmer_CLI.exe"
            };
        }

        /// <summary>
        /// The UpdateFirmware case dereferences device.Id, so it needs a non-null device.
        /// GetBackFromDfu delegates entirely to the subclass, and any other operation throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string GetCommandArguments(EUpdateOperations updateOperation, string filePath, DfuDevice device)
        {
            switch (updateOperation)
            {
                case EUpdateOperations.GetDfuDevices:
                    return " -l usb";
                case EUpdateOperations.UpdateFirmware:
                    return $" -c port=\"{device.Id}\" -d \"{filePath}\" -v";
                case EUpdateOperations.GetBackFromDfu:
                    return GetBootAddressArguments(device);
                default:
                    throw new ArgumentOutOfRangeException(nameof(updateOperation), updateOperation, null);
            }
        }

        /// <summary>
        /// Consumes exactly one eight-line device block: the id is the text after the first colon
        /// on the second line, and the name is taken the same way from the fifth. A line "Index :
        /// USB1" gives "USB1". A missing line gives null through ?., but a line with no colon
        /// throws.
        /// </summary>
        private DfuDevice ParseDeviceLine(StreamReader streamReader)
        {
            streamReader.ReadLine();
            var id = streamReader.ReadLine()?.Split(':')[1].Trim();
            streamReader.ReadLine();
            streamReader.ReadLine();
            var name = streamReader.ReadLine()?.Split(':')[1].Trim();
            streamReader.ReadLine();
            streamReader.ReadLine();
            streamReader.ReadLine();
            return new DfuDevice(id, name);
        }
    }
}
