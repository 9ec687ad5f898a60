using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Whether the selected product can be removed safely.
    /// </summary>
    public class SafelyRemoveAvailableChanged : IAction
    {
        public SafelyRemoveAvailableChanged(bool isSafelyRemoveAvailable)
        {
            IsSafelyRemoveAvailable = isSafelyRemoveAvailable;
        }

        public bool IsSafelyRemoveAvailable { get; }
    }
}
