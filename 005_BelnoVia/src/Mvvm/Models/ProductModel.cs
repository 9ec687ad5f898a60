/*
 * Product toolbox section state: the product list and selected product, the inherited header
 * fields, and whether the selected product can be safely removed. ProductViewExecutor takes it as
 * its model type and dispatches the safe-remove availability from SetSafeRemoveAvailable.
 */
using System.Collections.Immutable;
using System.Windows;
using EvmeVo.Dtos;

namespace BelnoVia.Mvvm.Models
{
    public class ProductModel : AbstractToolboxModel
    {
        public ImmutableList<ProductItemState> List { get; }

        public ProductItemState Selected { get; }

        /// <summary>
        /// Unlike List and Selected, this flag has a setter, so it can change without rebuilding
        /// the model.
        /// </summary>
        public bool IsSafeRemovable { get; set; }


        public ProductModel(
            ImmutableList<ProductItemState> list,
            bool expanded,
            string iconKind,
            ProductItemState selected,
            bool headerIconsVisibility,
            double headerOrientation,
            string headerShadow,
            Thickness headerBorderThickness,
            Thickness headerPaddingThickness,
            bool isSafeRemovable)
        {
            List = list;
            Expanded = expanded;
            IconKind = iconKind;
            Selected = selected;
            HeaderIconsVisibility = headerIconsVisibility;
            HeaderOrientation = headerOrientation;
            HeaderShadow = headerShadow;
            HeaderBorderThickness = headerBorderThickness;
            HeaderPaddingThickness = headerPaddingThickness;
            IsSafeRemovable = isSafeRemovable;
        }
    }
}
