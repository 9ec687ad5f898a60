using EvmeVo.Dtos;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Selects a product; null clears the selection.
    /// </summary>
    public class ProductChangedAction : IAction
    {
        public ProductChangedAction(ProductItemState selectedProduct)
        {
            SelectedProduct = selectedProduct;
        }

        public ProductItemState SelectedProduct { get; }
    }
}
