/*
 * Groups actions of any kind into a single action.
 */
using Redux;

namespace GeneralModuleUi.Redux
{
    public class EnumerableAction : AbstractEnumerableAction<IAction>
    {
        public EnumerableAction(params IAction[] actions) :
            base(actions) { }
    }
}
