/*
 * Turns expanded flags into the header visuals shared by the toolbox section selectors: arrow icon
 * names, a 90 or 0 orientation, a shadow depth name, and border and padding thicknesses. In each
 * helper false gives the first value and true the second. For example, false gives ArrowDown, 90,
 * Depth0, a bottom border of 3 and padding (10, 9, 10, 0).
 */
using System.Collections.Immutable;
using GeneralModuleUi;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Selectors
{
    using BelnoVia.Dto;

    public abstract class AbstractSelector
    {
        protected string BooleanToCollapseIconDownRight(bool expanded)
        {
            return !expanded
                ? GeneralModuleUiConstants.ToDescriptionString(EIconType.ArrowDown)
                : GeneralModuleUiConstants.ToDescriptionString(EIconType.ArrowRight);
        }

        /// <summary>
        /// Unlike the helper above, false maps to a right arrow and true to a left arrow.
        /// </summary>
        protected string BooleanToCollapseIconLeftRight(bool expanded)
        {
            return !expanded
                ? GeneralModuleUiConstants.ToDescriptionString(EIconType.ArrowRight)
                : GeneralModuleUiConstants.ToDescriptionString(EIconType.ArrowLeft);
        }

        protected double BooleanToDoubleOrientation(bool expanded)
        {
            return !expanded
                ? 90d
                : 0d;
        }

        protected string BooleanToStringHeaderShadow(bool expanded)
        {
            return !expanded
                ? GeneralModuleUiConstants.ToDescriptionString(EShadowDepth.Depth0)
                : GeneralModuleUiConstants.ToDescriptionString(EShadowDepth.Depth1);
        }

        /// <summary>
        /// Thickness takes left, top, right and bottom, so only the collapsed header gets a border,
        /// 3 units wide at the bottom.
        /// </summary>
        protected System.Windows.Thickness BooleanToHeaderBoderThickness(bool expanded)
        {
            return !expanded
                ? new System.Windows.Thickness(0, 0, 0, 3)
                : new System.Windows.Thickness(0, 0, 0, 0);
        }

        protected System.Windows.Thickness BooleanToHeaderPaddingThickness(bool expanded)
        {
            return !expanded
                ? new System.Windows.Thickness(10, 9, 10, 0)
                : new System.Windows.Thickness(8, 8, 8, 8);
        }
    }
}
