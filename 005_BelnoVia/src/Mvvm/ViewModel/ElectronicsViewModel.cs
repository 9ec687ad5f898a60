/*
 * Presents the electronics toolbox list and its selected entry, and turns user actions into calls
 * on the view executor. Incoming models replace the list only when the contents differ, then copy
 * expansion, icon and header layout values into bound properties. Selection can come from the
 * model or from the user. Both paths share TryUpdateSelectedItem, but only the user path notifies
 * the executor, which avoids echoing a model-driven selection back to it.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GeneralModuleUi.Mvvm;
using BelnoVia.Mvvm.Models;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Resources.Localization;
using Localization = BelnoVia.Resources.Localization.Localization;
using EvmeVo.Dtos;
using Prism.Commands;


namespace BelnoVia.Mvvm.ViewModel
{
    public class ElectronicsViewModel : AbstractToolboxWithSelectedViewModel<IElectronicsViewExecutor, ElectronicsModel, ElectronicItemState>
    {
        public ICommand AddElectronicCommand { get; set; }
        public ICommand DisconnectAllElectronicsCommand { get; set; }
        public ICommand DisconnectElectronicCommand { get; set; }
        public ICommand ShowErrorCommand { get; set; }

        public ElectronicsViewModel() : base()
        {
            AddElectronicCommand = new DelegateCommand(() =>
            {
                ViewExecutor.AddElectronic();
            });
            DisconnectAllElectronicsCommand = new DelegateCommand(() =>
            {
                ViewExecutor.DisconnectAll();
            });
            CollapseCommand = new DelegateCommand(() =>
            {
                ViewExecutor.ToggleElectronicsCollapse();
            });
            // The dialog command's parameter is ignored; the rename always targets the current
            // Selected item.
            OpenRenameDialogCommand = new RelayDialogCommand(OnOpenRenameDialog);

            DisconnectElectronicCommand = new DelegateCommand(() =>
            {
                // Disconnects only the currently selected electronic.
                ViewExecutor.Disconnect(Selected, true);
            });
            ShowPropetiesCommand = new DelegateCommand(() =>
            {
                // Asks for a Properties widget identified by a fixed numeric id and the localized
                // Properties label.
                ViewExecutor.AddNotExistingWidget(new Dto.SystemState(new OptoProductModuleApi.Dtos.EntityId(3001, Localization.Properties)));
            });
            ShowErrorCommand = new RelayDialogCommand(ShowErrorWindow);
        }

        protected override void OnViewExecutorChange(ElectronicsModel model)
        {
            // SequenceEqual keeps the existing list instance when the items are the same, so the
            // bound list is not reset on every model update.
            if(List == null || !List.SequenceEqual(model.List))
            {
                List = model.List;
            }

            ShowExpanded(model.Expanded);
            CollapsePackIconKind = model.IconKind;

            // Model-driven selection is applied without calling SelectedElectronicChanged, so an
            // update coming from the executor is not reported back to it.
            TryUpdateSelectedItem(model.SelectedItem);

            HeaderIconsVisibility = model.HeaderIconsVisibility;
            HeaderOrientation = model.HeaderOrientation;
            HeaderShadow = model.HeaderShadow;
            HeaderBorderThickness = model.HeaderBorderThickness;
            HeaderPaddingThickness = model.HeaderPaddingThickness;
        }
        
        private void OnOpenRenameDialog(object parameter)
        {
            ViewExecutor.RenameSelectedElectronic(Selected);
        }
        
        private void ShowErrorWindow(object parameter)
        {
            // The direct cast throws InvalidCastException if the command parameter is not an
            // ElectronicItemState.
            ViewExecutor.ShowErrorWindow((ElectronicItemState) parameter);
        }

        /// <summary>
        /// The executor is notified only when TryUpdateSelectedItem actually changed the selection.
        /// </summary>
        internal override void SelectedItemChanged(ElectronicItemState value)
        {
            if(!TryUpdateSelectedItem(value))
            {
                return;
            }
            ViewExecutor.SelectedElectronicChanged(value);
        }

        private bool TryUpdateSelectedItem(ElectronicItemState value)
        {
            // && binds before ||, so this rejects a null value, or a value that Equals the current
            // selection and has the same Id.Name. If Equals holds but the names differ, the
            // selection is still refreshed.
            if(Equals(Selected, value) && Selected?.Id.Name == value?.Id.Name || value == null)
            {
                return false;
            }

            SelectedItemValue = value;
            RaisePropertyChanged(nameof(Selected));
            
            return true;
        }
    }
}
