/*
 * Bundles several actions of one kind into a single action, copying the given array into a
 * settable list when constructed.
 */
using System.Collections.Generic;
using System.Linq;
using Redux;

namespace GeneralModuleUi.Redux
{
    public abstract class AbstractEnumerableAction<TAction> : IAction
        where TAction : IAction
    {
        public IList<TAction> Actions { get; set; }

        public AbstractEnumerableAction(params TAction[] actions)
        {
            Actions = actions.ToList();
        }
    }
}
