using GeneralModuleUi;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    /// <summary>
    /// The ids of the widgets' menu items, the ones every module shares.
    /// </summary>
    public static class EActionItemId
    {
        /// <summary>
        /// Aliases of the shared ids, so a given action carries the same id in every module.
        /// </summary>
        public const int ReadValuesFromDevice = GeneralModuleUiConstants.ReadValuesFromDeviceMenuItemId;
        public const int Import = GeneralModuleUiConstants.ImportFileMenuItemId;
        public const int Export = GeneralModuleUiConstants.ExportFileMenuItemId;
        public const int PersistentSave = GeneralModuleUiConstants.PersistenceMenuItemId;
        public const int OpenSettings = GeneralModuleUiConstants.OpenSettingsMenuItemId;
        public const int ExportReadable = GeneralModuleUiConstants.ExportReadableFormMenuItemId;
    }

    /// <summary>
    /// Same value as ReadValuesFromDevice; by value the two enums can't be told apart.
    /// </summary>
    public enum EIcc4CPwmPanelContextMenuItem
    {
        ReadValuesFromDevice = GeneralModuleUiConstants.ReadValuesFromDeviceMenuItemId,
    }

    public enum EActionButtonContextMenuItems
    {
        Refresh = GeneralModuleUiConstants.ReadValuesFromDeviceMenuItemId,
    }
}
