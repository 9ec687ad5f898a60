/*
 * Typed reducer base that exposes its handled action type and casts each incoming action to it
 * before calling the subclass; a mismatched action throws InvalidCastException.
 */
using System;
using Redux;

namespace GeneralModuleUi.Redux
{
    public abstract class AbstractReducer<TRootState, TAction> : IReducer<TRootState> 
        where TAction: IAction
    {
        public Type ActionType => typeof(TAction);

        public TRootState Execute(TRootState state, IAction action)
        {
            return ExecuteReducer(state, (TAction)action);
        }

        protected abstract TRootState ExecuteReducer(TRootState state, TAction action);
    }
}
