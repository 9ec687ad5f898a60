/*
 * Reducer over a root state that declares the action type it handles.
 */
using System;

namespace GeneralModuleUi.Redux {
    public interface IReducer<TRootState> {
        TRootState Execute(TRootState state, global::Redux.IAction action);

        Type ActionType { get; }
    }
}
