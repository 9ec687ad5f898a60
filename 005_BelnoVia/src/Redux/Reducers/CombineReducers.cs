/*
 * Reduces actions into a new ReduxState, trying the injected platform reducers first and then
 * per-widget reducers gathered per electronic type. Execute unrolls batch actions recursively. For
 * a single action it takes the first platform reducer registered for the action's exact runtime
 * type. If that yields null, it looks for a widget reducer whose action type matches, whose widget
 * sits on the selected dashboard and whose result differs from the current model. A changed model
 * is then written into copies of the workspace, every dashboard holding that widget and the flat
 * all-widgets list. Unity must inject ContextResolver and Reducers, and RegisterReducers must run
 * for an electronic type before its widget actions are handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OptoProductModuleApi.Dtos;
using EvmeVo.Services;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.State;
using Unity;
using Redux;

namespace BelnoVia.Redux.Reducers
{
    /// <summary>
    /// Decorator which extends the CombineReducers functionality of Redux framework for
    /// module specific reducers.
    /// </summary>
    public class CombineReducers : ICombineReducers<ReduxState>
    {
        /// <summary>
        /// Widget reducers in registration order. The first one that matches and changes the model
        /// wins, so this order decides which of several reducers for one action type takes effect.
        /// </summary>
        private readonly List<IWidgetReducer> _modulesReducers = new List<IWidgetReducer>();

        /// <summary>
        /// Makes Execute reduce one action at a time. The recursive calls for batches run on the
        /// same thread and re-enter this lock, which Monitor allows.
        /// </summary>
        private readonly Object _lockExecute = new object();

        private IReducer<ReduxState>[] _reducers;

        private IPlatformContextResolver _contextResolver;
        /// <summary>
        /// Set by Unity property injection; RegisterReducers cannot resolve anything before it is
        /// set.
        /// </summary>
        [Dependency]
        public IPlatformContextResolver ContextResolver { set => _contextResolver = value; }

        /// <summary>
        /// Platform reducers, searched in array order by exact action type; Execute needs this set
        /// first.
        /// </summary>
        [Dependency]
        public IReducer<ReduxState>[] Reducers { set => _reducers = value; }

        /// <summary>
        /// Appends every widget reducer the resolver returns for this electronic type. Calling it
        /// again for the same type appends them a second time, after the earlier ones.
        /// </summary>
        public void RegisterReducers(ElectronicType electronicId)
        {
            IList<IWidgetReducer> electronicReducers = _contextResolver.ResolveAll<IWidgetReducer>(electronicId);
            _modulesReducers.AddRange(electronicReducers);
        }

        /// <summary>
        /// A batch of actions is applied one after another, each to the state the one before left.
        /// Platform reducers come first, then the modules' widget reducers; an action that changes
        /// nothing leaves the state as it was.
        /// </summary>
        public ReduxState Execute(ReduxState state, IAction originalAction)
        {
            lock (_lockExecute)
            {
                switch (originalAction)
                {
                    // Each nested action goes back through Execute, so a batch may hold batches,
                    // and each step sees the state the step before returned. For example, [a1, a2]
                    // gives s1 from a1 applied to state, then a2 applied to s1. An empty batch
                    // returns the incoming state.
                    case EnumerableAction actions:
                        return actions.Actions.Aggregate(state, Execute);
                    case EnumerableWidgetAction widgetActions:
                        return widgetActions.Actions.Aggregate(state, (current, action) => Execute(current, action));
                    default:
                        // Null from the platform side, whether because no reducer matched or
                        // because the reducer returned null, hands the action to the widget side.
                        // A null there too means no change, so the same state instance comes back.
                        return GetPlatformReduxState(state, originalAction)
                               ?? GetModuleReduxState(state, originalAction)
                               ?? state;
                }
            }
        }

        private ReduxState GetModuleReduxState(ReduxState state, IAction action)
        {
            // Reaching here with a non-widget action means no platform reducer produced a state
            // for it, and this is raised as an error.
            var widgetAction = action as IWidgetAction ?? throw new ArgumentException($"Action is not widget action but has not been found in platform actions! Action type: {action.GetType()}");

            (AbstractWidgetModel, long)? widgetsModel = GetWidgetsModel(state, widgetAction);
            if (widgetsModel == null)
            {
                return null;
            }

            // Only the model is taken from the pair; the write-back locates the widget by the
            // action's WidgetId.
            return GetNewReduxStateWithChangedWidgetsModel(state, widgetsModel.Value.Item1, widgetAction.WidgetId);
        }

        /// <summary>
        /// Returns the new model with the Id of the reducer that produced it, or null when no
        /// reducer both matches and changes the model.
        /// </summary>
        private (AbstractWidgetModel, long)? GetWidgetsModel(ReduxState state, IWidgetAction action)
        {
            // Filled as a side effect of the predicate below. Once FirstOrDefault stops, it holds
            // the result of the reducer that was found.
            AbstractWidgetModel widgetsNewModel = null;

            IWidgetReducer foundReducer = _modulesReducers.FirstOrDefault(reducer =>
            {
                // Exact type comparison: an action whose type derives from the reducer's
                // ActionType does not match.
                if (reducer.ActionType != action.GetType())
                {
                    return false;
                }

                // Only the selected dashboard is searched, matching Id, ElectronicId and
                // ProductId. SingleOrDefault throws if two wrappers there match.
                WidgetWrapperState wrapper = state.WorkspaceState.Dashboards[state.WorkspaceState.SelectedDashboardIndex].WidgetList
                    .SingleOrDefault(widget =>
                        Equals(widget.WidgetWrapperId.WidgetId.Id, action.WidgetId.Id)
                        && Equals(widget.WidgetWrapperId.WidgetId.ElectronicId, action.WidgetId.ElectronicId)
                        && Equals(widget.WidgetWrapperId.WidgetId.ProductId, action.WidgetId.ProductId));
                if (wrapper == null)
                {
                    return false;
                }

                // Every reducer of the right type runs in turn until one returns a model not Equal
                // to the current one. A reducer returning an equal model therefore passes the
                // action on to the next.
                widgetsNewModel = reducer.Execute(wrapper.Content.Model, action);
                return !Equals(wrapper.Content.Model, widgetsNewModel);
            });

            return foundReducer == null ? (ValueTuple<AbstractWidgetModel, long>?) null : (widgetsNewModel, foundReducer.Id);
        }

        /// <summary>
        /// Each level on the path from the root to the model is copied before a property on it is
        /// set.
        /// </summary>
        private static ReduxState GetNewReduxStateWithChangedWidgetsModel(ReduxState state, AbstractWidgetModel widgetsNewModel, WidgetId widgetId)
        {
            var newReduxState = state.Copy();

            // Dashboards are updated first, then the flat widget list. Each step copies
            // WorkspaceState again, so the second copy carries the dashboards set by the first.
            UpdateParentsReferences(widgetId, newReduxState, widgetsNewModel);

            UpdateWidgetModel(widgetsNewModel, widgetId, newReduxState);

            return newReduxState;
        }

        private static void UpdateWidgetModel(AbstractWidgetModel widgetsNewModel, WidgetId widgetId, ReduxState newReduxState)
        {
            newReduxState.WorkspaceState = newReduxState.WorkspaceState.Copy();

            // Single throws unless exactly one AllWidgetList entry has this id, so the widget must
            // be listed there as well as on a dashboard.
            WidgetHolderItem currentWidget = newReduxState.WorkspaceState.AllWidgetList
                .Single(widget => widget.Id.Equals(widgetId));
            WidgetHolderItem newWidget = currentWidget.Copy();
            newWidget.Content = newWidget.Content.Copy();
            newWidget.Content.Model = widgetsNewModel;

            // The list is reassigned with the replaced entry rather than changed in place.
            newReduxState.WorkspaceState.AllWidgetList =
                newReduxState.WorkspaceState.AllWidgetList.Replace(currentWidget, newWidget);
        }

        private static void UpdateParentsReferences(WidgetId widgetId, ReduxState newReduxState,
            AbstractWidgetModel widgetsNewModel)
        {
            newReduxState.WorkspaceState = newReduxState.WorkspaceState.Copy();
            // Every dashboard is checked, not just the selected one, so a widget on several
            // dashboards gets the new model on each. Each replacement works on the Dashboards
            // value left by the one before.
            foreach (DashboardState dashboard in newReduxState.WorkspaceState.Dashboards)
            {
                LookForWidgetToUpdate(widgetId, newReduxState, widgetsNewModel, dashboard);
            }
        }

        private static void LookForWidgetToUpdate(WidgetId widgetId, ReduxState newReduxState, AbstractWidgetModel widgetsNewModel,
            DashboardState dashboard)
        {
            // SingleOrDefault throws if this dashboard holds the widget twice; dashboards without
            // it are left as they are.
            WidgetWrapperState currentWidget = dashboard.WidgetList
                .SingleOrDefault(widget => widget.WidgetWrapperId.WidgetId.Equals(widgetId));
            if (currentWidget != null)
            {
                WidgetWrapperState newWidget = CreateUpdatedWidget(widgetsNewModel, currentWidget);
                UpdateReferencesForWidget(newReduxState, dashboard, currentWidget, newWidget);
            }
        }

        private static void UpdateReferencesForWidget(ReduxState newReduxState, DashboardState dashboard, WidgetWrapperState currentWidget, WidgetWrapperState newWidget)
        {
            DashboardState newDashboard = dashboard.Copy();
            // WidgetList is an immutable list, so Replace returns a new list with the entry equal
            // to currentWidget swapped out.
            newDashboard.WidgetList = newDashboard.WidgetList.Replace(currentWidget, newWidget);

            newReduxState.WorkspaceState.Dashboards =
                newReduxState.WorkspaceState.Dashboards.Replace(dashboard,
                    newDashboard);
        }

        /// <summary>
        /// Copies the wrapper and its content so that only the model is set on the new wrapper.
        /// </summary>
        private static WidgetWrapperState CreateUpdatedWidget(AbstractWidgetModel widgetsNewModel, WidgetWrapperState currentWidget)
        {
            WidgetWrapperState newWidget = currentWidget.Copy();
            newWidget.Content = newWidget.Content.Copy();
            newWidget.Content.Model = widgetsNewModel;

            return newWidget;
        }

        private ReduxState GetPlatformReduxState(ReduxState state, IAction action)
        {
            // Exact runtime type match; the first reducer in the injected array wins, and null
            // comes back when none matches.
            IReducer<ReduxState> rootReducer =
                _reducers.FirstOrDefault(reducer => reducer.ActionType == action.GetType());

            ReduxState newReduxState = rootReducer?.Execute(state, action);

            return newReduxState;
        }
    }
}
