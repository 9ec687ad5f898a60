/*
 * Enums for widget appearance: a shadow depth level and an arrow direction, each member tagged
 * with a Description.
 */
using GeneralModuleUi;
using BelnoVia.Redux.Reducers;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Selectors
{
    public enum EShadowDepth
    {
        /// <summary>
        /// The Description text equals the member name for both depths, and the integer values are
        /// 0 and 1.
        /// </summary>
        [System.ComponentModel.Description("Depth0")]
        Depth0 = 0,
        [System.ComponentModel.Description("Depth1")]
        Depth1 = 1
    }

    public enum EIconType
    {
        /// <summary>
        /// Here the Description differs from the member name, so reading the description of
        /// ArrowDown yields ArrowDownDropCircle, not ArrowDown.
        /// </summary>
        [System.ComponentModel.Description("ArrowDownDropCircle")]
        ArrowDown = 0,
        [System.ComponentModel.Description("ArrowRightDropCircle")]
        ArrowRight = 1,
        [System.ComponentModel.Description("ArrowLeftDropCircle")]
        ArrowLeft = 2,
        [System.ComponentModel.Description("ArrowUpDropCircle")]
        ArrowUp = 3
    }

}
