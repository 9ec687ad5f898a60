using System.Collections.Immutable;
using System.Windows.Input;
using BelnoVia.Dto;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewExecutors;
using Prism.Commands;

namespace BelnoVia.Mvvm.ViewModel
{
    /// <summary>
    /// The systems the selected electronic and product offer; choosing one opens its widget on the
    /// selected dashboard.
    /// </summary>
    public class SystemsViewModel : AbstractToolboxViewModel<ISystemsViewExecutor, SystemsModel, SystemState>
    {
        private ImmutableList<SystemState> _systemsStagesList;
        private ImmutableList<SystemState> _otherSystemsList;

        public SystemsViewModel()
        {
            // Commands only forward to the executor; any change comes back through
            // OnViewExecutorChange.
            CollapseCommand = new DelegateCommand(() => ViewExecutor.ToggleSystemsCollapse());
            CloseAllCommand = new DelegateCommand(() => ViewExecutor.CloseAll());
            OpenSystemCommand = new DelegateCommand<SystemState>(system => ViewExecutor.AddNotExistingWidget(system));
        }

        public ICommand CloseAllCommand { get; }

        public ICommand OpenSystemCommand { get; }

        public ImmutableList<SystemState> SystemsStagesList
        {
            get => _systemsStagesList;
            set => SetProperty(ref _systemsStagesList, value);
        }

        public ImmutableList<SystemState> OtherSystemsList
        {
            get => _otherSystemsList;
            set => SetProperty(ref _otherSystemsList, value);
        }

        /// <summary>
        /// Every value is taken from the model on each change, so the store alone decides the lists
        /// and the header's look.
        /// </summary>
        protected override void OnViewExecutorChange(SystemsModel model)
        {
            SystemsStagesList = model.SystemsStagesList;
            OtherSystemsList = model.OtherSystemsList;
            // Called on every change, even when Expanded is the same as before.
            ShowExpanded(model.Expanded);
            CollapsePackIconKind = model.IconKind;
            HeaderIconsVisibility = model.HeaderIconsVisibility;
            HeaderOrientation = model.HeaderOrientation;
            HeaderShadow = model.HeaderShadow;
            HeaderBorderThickness = model.HeaderBorderThickness;
            HeaderPaddingThickness = model.HeaderPaddingThickness;
        }
    }
}
