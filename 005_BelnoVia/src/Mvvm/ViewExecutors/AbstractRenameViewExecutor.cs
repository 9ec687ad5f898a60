/*
 * Base class for view executors that let the user rename an item through an input dialog. Unity
 * injects the dialog service and context resolver through setters, which store them in protected
 * fields for subclasses. RenameSelectedItem opens the dialog through OpenDialog together with a
 * ToggleShadowWindowAction. AskForRenaming builds the input view model, reads the new name, and
 * dispatches whatever action the caller's factory builds from that name.
 */
using System;
using GeneralModuleUi.Mvvm.Platform;
using GeneralModuleUi.Redux;
using Unity;
using BelnoVia.Mvvm.ViewModel;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;
using BelnoVia.Resources.Localization;
using BelnoVia.Services;
using EvmeVo.Services;
using Redux;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public abstract class AbstractRenameViewExecutor<TSelector, TModel, TRootState> :
        AbstractNotificationEnabledViewExecutor<TSelector,TModel, TRootState>
        where TSelector : ISelector<TModel, TRootState>
        where TRootState : ReduxState
    {
        protected IDialogService DialogService;
        protected IPlatformContextResolver ContextResolver;


        /// <summary>
        /// This property is write-only, so subclasses read the DialogService field instead.
        /// </summary>
        [Dependency]
        public IDialogService DialogService1
        {
            set { DialogService = value; }
        }


        [Dependency]
        public IPlatformContextResolver PlatformContextResolver
        {
            set { ContextResolver = value; }
        }

        protected void RenameSelectedItem(object selectedItem, string name, string category, Func<string, IAction> action)
        {
            OpenDialog(() =>AskForRenaming(selectedItem, name, category, action), 
                new ToggleShadowWindowAction());
        }

        private void AskForRenaming(object selectedItem, string name, string category, Func<string, IAction> action)
        {
            var renameViewModel = new DialogInputViewModel(name, Localization.Rename + " " + category, Localization.NewName);
            var newName = DialogService.OpenDialogFromTemplate<string>(renameViewModel);
            // A null result from the dialog or a null selected item ends the rename without
            // dispatching anything, so the factory is never invoked.
            if (selectedItem == null || newName == null)
            {
                return;
            }

            var dispatch = action.Invoke(newName);
            Dispatch(dispatch);
        }
    }
}
