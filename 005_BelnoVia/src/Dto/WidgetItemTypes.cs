namespace BelnoVia.Dto
{
    /// <summary>
    /// The ids of the platform's own widgets that open from the menu.
    /// </summary>
    public enum WidgetItemTypes
    {
        UpdateFirmware = 3002,
        RecoverDevice = 3003,
    }
}
