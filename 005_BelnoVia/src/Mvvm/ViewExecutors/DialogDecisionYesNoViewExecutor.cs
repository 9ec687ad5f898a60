/*
 * Exposes the yes/no decision dialog's model to views through the shared view-executor base class.
 * It adds no behaviour of its own and only forwards the interface's event, model and
 * unregistration to the base.
 */
using System;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.Selectors;
using BelnoVia.Redux.State;

namespace BelnoVia.Mvvm.ViewExecutors {
    public class DialogDecisionYesNoViewExecutor : AbstractViewExecutor<IDialogDecisionYesNoSelector, DialogDecisionYesNoModel, ReduxState>, IDialogDecisionYesNoViewExecutor {

        /// <summary>
        /// Returns null rather than selecting any part of the Redux state for this executor.
        /// </summary>
        protected override object GetRelatedTreeParts(ReduxState state) {
            return null;
        }

        event Action<DialogDecisionYesNoModel> IViewExecutor<DialogDecisionYesNoModel>.OnModelChange {
            add { base.OnModelChange += value; }
            remove { base.OnModelChange -= value; }
        }

        DialogDecisionYesNoModel IViewExecutor<DialogDecisionYesNoModel>.Model => base.Model;

        void IViewExecutor<DialogDecisionYesNoModel>.Unregister() {
            base.Unregister();
        }
    }
}
