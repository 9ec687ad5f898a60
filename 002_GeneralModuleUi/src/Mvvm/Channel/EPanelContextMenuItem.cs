namespace GeneralModuleUi.Mvvm.Channel
{
    /// <summary>
    /// The menu items every channel panel has.
    /// </summary>
    public enum EPanelContextMenuItem
    {
        ReadValuesFromDevice = GeneralModuleUiConstants.ReadValuesFromDeviceMenuItemId,
    }
}
