/*
 * Holds the product list shown in the toolbox, its expanded flag, the selected product and whether
 * the safely-remove action is offered.
 */
using System.Collections.Immutable;
using EvmeVo.Dtos;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.State
{
    public class ProductsState : AbstractCopy<ProductsState>
    {
        public ImmutableList<ProductItemState> List { get; set; }
        public bool Expanded { get; set; }
        public ProductItemState Selected { get; set; }
        /// <summary>
        /// The flag is stored as given. This class does not derive it from Selected or List.
        /// </summary>
        public bool IsSafelyRemoveAvailable { get; set; }

        public ProductsState(ImmutableList<ProductItemState> list, bool expanded, ProductItemState selected, bool isSafelyRemoveAvailable)
        {
            List                    = list;
            Expanded                = expanded;
            Selected                = selected;
            IsSafelyRemoveAvailable = isSafelyRemoveAvailable;
        }
    }
}
