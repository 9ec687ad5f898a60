/*
 * Keeps two registries for dashboard widgets. The first maps each WidgetId to its view and widget
 * view model. The second maps each WidgetWrapperId to a wrapper view model, and the WidgetId
 * carried by a wrapper id links it back to the first map. RegisterView must run for a widget
 * before GetViewModel creates a wrapper for it, because the wrapper's content comes from that
 * first map. Wrappers are created lazily, cached, and removed by UnregisterView.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using BelnoVia.Mvvm.ViewModel;
using EvmeVo.Services;
using CylaTo.Module;
using Unity;
using Unity.Resolution;

namespace BelnoVia.Holders
{
    public class WidgetViewHolder : IWidgetViewHolder
    {
        private readonly IDictionary<WidgetId, (object, IWidgetViewModel)> _holder =
            new Dictionary<WidgetId, (object, IWidgetViewModel)>();

        private readonly IDictionary<WidgetWrapperId, WidgetWrapperViewModel> _holderViewModel =
            new Dictionary<WidgetWrapperId, WidgetWrapperViewModel>();

        private IPlatformContextResolver _contextResolver;


        [Dependency]
        public IPlatformContextResolver ContextResolver
        {
            set => this._contextResolver = value;
        }

        public void RegisterView(WidgetId id, object view, IWidgetViewModel executor)
        {
            // Registering an id again replaces the stored pair instead of throwing.
            if (!this._holder.ContainsKey(id))
            {
                this._holder.Add(id, (view, executor));
            }
            else
            {
                this._holder[id] = (view, executor);
            }
        }

        public IWidgetViewModel GetWidgetViewModel(WidgetId id)
        {
            if (this._holder.ContainsKey(id))
            {
                return _holder[id].Item2;
            }

            return null;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a wrapper id never created by
        /// GetViewModel. The wrapper's Unregister runs before its entry is removed.
        /// </summary>
        public void UnregisterView(WidgetWrapperId id)
        {
            _holderViewModel[id].Unregister();
            this._holderViewModel.Remove(id);
        }

        public object GetView(WidgetId id)
        {
            // Unlike GetWidgetViewModel, throws for an unknown id instead of returning null.
            return this._holder[id].Item1;
        }

        public bool IsWidgetsLastOccurrence(WidgetId id)
        {
            // True when zero or one wrapper refers to this WidgetId; with two wrappers sharing it,
            // the count is 2 and the result is false.
            return this._holderViewModel.Keys.Count(key => key.WidgetId.Equals(id)) <= 1;
        }

        public bool WidgetAlreadyOnOtherDashboard(WidgetId id)
        {
            // True as soon as a single wrapper uses this WidgetId.
            return this._holderViewModel.Keys.Any(key => key.WidgetId.Equals(id));
        }

        public WidgetWrapperViewModel GetViewModel(WidgetWrapperId id)
        {
            if (this._holderViewModel.ContainsKey(id))
            {
                return this._holderViewModel[id];
            }

            // ParameterOverride matches by name, so "widgetWrapperIdId" must equal the wrapper
            // constructor's parameter name exactly.
            var viewModel = this._contextResolver.Resolve<WidgetWrapperViewModel>(
                new ParameterOverride("widgetWrapperIdId", id));

            // Throws if RegisterView was never called for id.WidgetId.
            viewModel.ContentViewModel = this._holder[id.WidgetId].Item2;

            this._holderViewModel.Add(id, viewModel);

            return viewModel;
        }
    }
}
