using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Collapses or expands the electronics section.
    /// </summary>
    public class ToggleElectronicsCollapseAction : IAction
    {
    }
}
