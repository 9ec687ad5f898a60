/*
 * Adds a Selected property whose setter passes the value to the subclass's SelectedItemChanged
 * instead of storing it; the getter returns SelectedItemValue, which only the subclass updates.
 */
using System.Collections.Immutable;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.State;

namespace BelnoVia.Mvvm.ViewModel
{
    public abstract class AbstractToolboxWithSelectedViewModel<TViewExecutor, TModel, TItem> :
        AbstractToolboxViewModel<TViewExecutor, TModel, TItem>
        where TViewExecutor : IViewExecutor<TModel>
    {

        protected TItem SelectedItemValue;

        internal abstract void SelectedItemChanged(TItem value);

        public TItem Selected
        {
            get => SelectedItemValue;
            set => SelectedItemChanged(value);
        }
    }
}
