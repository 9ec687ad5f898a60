using EvmeVo.Dtos;
using System.Collections.Generic;
using Redux;

namespace BelnoVia.Redux.Actions
{
    /// <summary>
    /// Replaces the products listed for the selected electronic.
    /// </summary>
    public class RefreshProductsAction : IAction
    {
        public RefreshProductsAction(IList<ProductItemState> products)
        {
            Products = products;
        }

        public IList<ProductItemState> Products { get; }
    }
}
