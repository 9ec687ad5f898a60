using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Whether the search of the serial ports has finished.
    /// </summary>
    public class IsSearchComPortsFinishedChangedAction : IAction
    {
        public IsSearchComPortsFinishedChangedAction(bool isFinished)
        {
            IsFinished = isFinished;
        }

        public bool IsFinished { get; }
    }
}
