/*
 * Exposes the port-not-responding model to views through the shared view-executor base. It only
 * forwards the interface's event, model and unregistration to the base class.
 */
using System;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.Selectors;
using BelnoVia.Redux.State;

namespace BelnoVia.Mvvm.ViewExecutors {
    public class PortNotRespondingViewExecutor : AbstractViewExecutor<IPortNotRespondingSelector, PortNotRespondingModel, ReduxState>, IPortNotRespondingViewExecutor {

        /// <summary>
        /// No part of the Redux state is chosen as related for this executor.
        /// </summary>
        protected override object GetRelatedTreeParts(ReduxState state) {
            return null;
        }

        event Action<PortNotRespondingModel> IViewExecutor<PortNotRespondingModel>.OnModelChange {
            add { base.OnModelChange += value; }
            remove { base.OnModelChange -= value; }
        }

        PortNotRespondingModel IViewExecutor<PortNotRespondingModel>.Model => base.Model;

        void IViewExecutor<PortNotRespondingModel>.Unregister() {
            base.Unregister();
        }
    }
}
