/*
 * Widget reducer base that never changes the incoming model: the state is cast to its model type
 * and cloned, and the clone goes with the cast action to the subclass. Id is read from a new
 * device-system instance.
 */
using System;
using GeneralModuleUi.Mvvm.Module.Model;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using Redux;

namespace GeneralModuleUi.Redux
{
    public abstract class AbstractWidgetReducer<TModel, TSystem, TAction> : 
        IWidgetReducer
        where TModel : AbstractWidgetModel
        where TSystem : IDeviceSystem, new()
        where TAction : class, IAction
    {
        public Type ActionType => typeof(TAction);

        public long Id => new TSystem().Id;

        public AbstractWidgetModel Execute(AbstractWidgetModel state, IAction action)
        {
            // A state or action of another type becomes null through as rather than throwing, so
            // ExecuteReducer may receive null.
            var model = state as TModel;
            var specificAction = action as TAction;
            var clone = model?.Clone();
            return ExecuteReducer((TModel)(object)clone, specificAction);
        }

        protected abstract TModel ExecuteReducer(TModel newModel, TAction action);
    }
}
