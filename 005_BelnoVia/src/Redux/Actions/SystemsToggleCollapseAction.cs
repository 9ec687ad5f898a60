using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Collapses or expands the systems section.
    /// </summary>
    public class SystemsToggleCollapseAction : IAction
    {
    }
}
