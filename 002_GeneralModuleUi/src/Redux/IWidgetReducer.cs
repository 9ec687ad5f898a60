/*
 * Reducer on a widget model that declares its action type and a long Id.
 */
using System;
using GeneralModuleUi.Mvvm.Module.Model;
using global::Redux;

namespace GeneralModuleUi.Redux {
    public interface IWidgetReducer {
        Type ActionType { get; }

        long Id { get; }

        AbstractWidgetModel Execute(AbstractWidgetModel state, IAction action);
    }
}
