/*
 * Holds constants shared across the module: product identification, toolbox widths, timing values,
 * theme colors, firmware-driver and update-tool locations, file-dialog settings, action ids, and a
 * few shared static values.
 */
namespace BelnoVia.Utils
{
    public static class OptoProductConstants
    {
        public const string OptoProductId = "138247";
        public const int OptoProductBranch = 0;
        public const string OptoProductType = "A";

        public const double ToolboxCollapsedWidth = 40d;
        public const double ToolboxExpandedWidth = 205d;

        public const int PortCheckInterval = 2000;

        public const int SwitchFromToDfuInterval = 3000;

        /// <summary>
        /// FromRgb sets alpha to 255, so this color is fully opaque.
        /// </summary>
        public static System.Windows.Media.Color VelrolioBlue =
            System.Windows.Media.Color.FromRgb(0, 153, 255);

        /// <summary>
        /// An alpha of 0xDD is 221 of 255, which gives black at about 87 percent opacity.
        /// </summary>
        public static System.Windows.Media.Color BodyForeground =
            System.Windows.Media.Color.FromArgb(0xDD, 0x00, 0x00, 0x00);

        /// <summary>
        /// An alpha of 0x89 is 137 of 255, which gives black at about 54 percent opacity.
        /// </summary>
        public static System.Windows.Media.Color BodyLightForeground =
            System.Windows.Media.Color.FromArgb(0x89, 0x00, 0x00, 0x00);

        public const string FirmwareUpdateDriverClassGuid = "{88bae032-5a81-49f0-bc3d-a4ff138216d6}";
        /// <summary>
        /// A relative path resolves against the process's current directory, which need not be the
        /// executable's folder.
        /// </summary>
        public const string InstallDriverExePath = ".\\UpdateUtility\\DFU_Driver\\STM32Bootloader.bat";

        public const string UpdateFirmwareExePath = "UpdateUtility/UpdateCLI/STM32_Programmer_CLI.exe";

        /// <summary>
        /// Uses the file-dialog filter format: display text, then a pipe, then the matching
        /// pattern.
        /// </summary>
        public const string DfuFilter = "Firmware-files (.hex)|*.hex";

        public const string DfuExtension = ".hex";

        public const int ReloadDevicesActionId = 1;

        public const int InstallFwDriver = 2;

        public const double PrecisionConstant = 0.001;

        /// <summary>
        /// Static readonly, so every reference shares this one instance.
        /// </summary>
        public static readonly EvmeVo.Dtos.ElectronicItemState ElectronicNotRequiredWidget =
            new EvmeVo.Dtos.ElectronicItemState("",
                new OptoProductModuleApi.Dtos.ElectronicProperties(
                    new OptoProductModuleApi.Dtos.ElectronicType("NoElectronic"),
                    "None"), null);

        /// <summary>
        /// Public, static and mutable, so any change made at runtime is visible to every reader.
        /// </summary>
        public static System.Collections.Generic.List<string> PowerCycleRequiringTypes = new System.Collections.Generic.List<string>{
            "ICC-4C",
            "ECC-1C"
        };
    }
}
