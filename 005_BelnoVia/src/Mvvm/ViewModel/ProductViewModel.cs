/*
 * Drives the product toolbox list: it mirrors the product model into bound list, expansion, icon,
 * header and safe-removal properties, and forwards refresh, collapse, rename, properties and
 * safe-remove actions to the view executor. The selection rules match the electronics toolbox. A
 * model-driven selection updates Selected quietly, while a user selection that really changes also
 * calls ProductChanged.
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
    public class ProductViewModel : AbstractToolboxWithSelectedViewModel<IProductViewExecutor, ProductModel, ProductItemState>
    {
        public ICommand RefreshProductCommand { get; set; }
        public ICommand SafeRemoveCommand { get; set; }
        /// <summary>
        /// Starts as true before any model arrives; SetProperty notifies the view only when the
        /// value differs.
        /// </summary>
        public bool IsSafeRemovable { 
            get => _isSafeRemovable; 
            set => SetProperty(ref _isSafeRemovable, value);
        } private bool _isSafeRemovable = true;

        public ProductViewModel() : base()
        {
            RefreshProductCommand = new DelegateCommand(() =>
            {
                ViewExecutor.RefreshProductsByButton();
            });
            CollapseCommand = new DelegateCommand(() =>
            {
                ViewExecutor.ToggleProductCollapse();
            });
            OpenRenameDialogCommand = new RelayDialogCommand(OnOpenRenameDialog);
            ShowPropetiesCommand = new DelegateCommand(() =>
            {
                // Requests a Properties widget keyed by a fixed numeric id and the localized
                // Properties label.
                ViewExecutor.AddNotExistingWidget(new Dto.SystemState(new OptoProductModuleApi.Dtos.EntityId(2001, Localization.Properties)));
            });
            SafeRemoveCommand = new DelegateCommand(()=> 
            {
                ViewExecutor.SafelyRemove();
            });
        }
        
        internal override void SelectedItemChanged(ProductItemState value)
        {
            if (!TryUpdateSelectedItem(value))
            {
                return;
            }
            // Reached only when the selection actually changed, so selecting the same item again
            // does not call the executor.
            ViewExecutor.ProductChanged(value);
        }

        private bool TryUpdateSelectedItem(ProductItemState value)
        {
            // Null is never accepted as a selection; an equal item with the same Id.Name is
            // treated as no change.
            if (Equals(Selected, value) && Selected?.Id.Name == value?.Id.Name || value == null)
            {
                return false;
            }

            SelectedItemValue = value;
            RaisePropertyChanged(nameof(Selected));
            
            return true;
        }

        protected override void OnViewExecutorChange(ProductModel model)
        {
            // Replaces the list only when its items differ from the model's, so the bound
            // collection is not reset needlessly.
            if(List == null || !List.SequenceEqual(model.List))
            {
                List = model.List;
            }
            
            ShowExpanded(model.Expanded);
            CollapsePackIconKind = model.IconKind;

            // Takes the model's selection without calling ProductChanged, so executor updates do
            // not loop back.
            TryUpdateSelectedItem(model.Selected);

            HeaderIconsVisibility = model.HeaderIconsVisibility;
            HeaderOrientation = model.HeaderOrientation;
            HeaderShadow = model.HeaderShadow;
            HeaderBorderThickness = model.HeaderBorderThickness;
            HeaderPaddingThickness = model.HeaderPaddingThickness;

            // The property is assigned only when the model disagrees with the current value.
            if (IsSafeRemovable != model.IsSafeRemovable)
            {
                IsSafeRemovable = model.IsSafeRemovable;
                RaisePropertyChanged(nameof(IsSafeRemovable));
            }
        }
        private void OnOpenRenameDialog(object parameter)
        {
            // Renames the stored selected item; the command parameter is not used.
            ViewExecutor.RenameSelectedProduct(SelectedItemValue);
        }
    }
}
