using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Whether the whole search has finished.
    /// </summary>
    public class IsSearchFinishedChangedAction : IAction
    {
        public IsSearchFinishedChangedAction(bool isFinished)
        {
            IsFinished = isFinished;
        }

        public bool IsFinished { get; }
    }
}
