/*
 * Base for toolbox view models that show a list of items under a collapsible header, with bindable
 * header styling values. The expanded state runs one way only: a change from the view just runs
 * CollapseCommand, and the stored value changes only when a subclass calls ShowExpanded.
 * Subclasses must assign the three commands. The header properties and List are plain notifying
 * properties that subclasses fill.
 */
using System.Collections.Immutable;
using System.Windows;
using System.Windows.Input;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.State;

namespace BelnoVia.Mvvm.ViewModel
{
    public abstract class AbstractToolboxViewModel<TViewExecutor, TModel, TItem> : AbstractViewModel<TViewExecutor, TModel, ReduxState>
        where TViewExecutor : IViewExecutor<TModel>
    {
        /// <summary>
        /// Changed only through ShowExpanded; the Expanded setter never writes it.
        /// </summary>
        private bool _expanded;
        private string _collapsePackIconKind;
        private bool _headerIconsVisibility;
        private double _headerOrientation;
        private string _headerShadow;
        private Thickness _headerBorderThickness;
        private Thickness _headerPaddingThickness;

        public ICommand CollapseCommand { get; set; }
        public ICommand OpenRenameDialogCommand { get; set; }
        public ICommand ShowPropetiesCommand { get; set; }

        /// <summary>
        /// An immutable list can't be edited in place, so item changes arrive as a whole new list
        /// through the List setter.
        /// </summary>
        private ImmutableList<TItem> _itemList;

        public ImmutableList<TItem> List
        {
            get => _itemList;
            set
            {
                SetProperty(ref _itemList, value);
            }
        }

        /// <summary>
        /// The expander's own arrow sets this; the change goes to the store as CollapseCommand
        /// does, and comes back through ShowExpanded, so the two never disagree.
        /// </summary>
        public bool Expanded
        {
            get => _expanded;
            set
            {
                // Skipping equal values stops a binding that writes back the current state from
                // toggling it. CollapseCommand must be assigned before the view sets a different
                // value, or this call throws.
                if (_expanded != value)
                {
                    CollapseCommand.Execute(null);
                }
            }
        }

        protected void ShowExpanded(bool expanded)
        {
            // Passing the name Expanded makes the notification refer to the public property the
            // view binds to, rather than to this method.
            SetProperty(ref _expanded, expanded, nameof(Expanded));
        }

        public string CollapsePackIconKind
        {
            get => _collapsePackIconKind;
            set => SetProperty(ref _collapsePackIconKind, value);
        }

        public bool HeaderIconsVisibility
        {
            get => _headerIconsVisibility;
            set => SetProperty(ref _headerIconsVisibility, value);
        }

        public double HeaderOrientation
        {
            get => _headerOrientation;
            set => SetProperty(ref _headerOrientation, value);
        }

        public string HeaderShadow
        {
            get => _headerShadow;
            set => SetProperty(ref _headerShadow, value);
        }

        public Thickness HeaderBorderThickness
        {
            get => _headerBorderThickness;
            set => SetProperty(ref _headerBorderThickness, value);
        }

        public Thickness HeaderPaddingThickness
        {
            get => _headerPaddingThickness;
            set => SetProperty(ref _headerPaddingThickness, value);
        }

    }
}
