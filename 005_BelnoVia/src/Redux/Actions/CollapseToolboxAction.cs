using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Collapses or expands the toolbox.
    /// </summary>
    public class CollapseToolboxAction : IAction
    {
    }
}
