using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Collapses or expands the products section.
    /// </summary>
    public class ToggleProductCollapseAction : IAction
    {
    }
}
