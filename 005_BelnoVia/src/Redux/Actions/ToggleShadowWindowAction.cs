using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Dims the main window while a dialog is open, or lights it again.
    /// </summary>
    public class ToggleShadowWindowAction : IAction
    {
    }
}
