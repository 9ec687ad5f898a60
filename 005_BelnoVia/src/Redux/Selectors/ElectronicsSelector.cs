/*
 * Builds the electronics section model of the toolbox from the state. The section's own Expanded
 * flag picks its arrow icon. The whole toolbox's Expanded flag drives header icon visibility,
 * orientation, shadow, border and padding through the AbstractSelector helpers. The list and the
 * selected electronic pass through as they are.
 */
using BelnoVia.Mvvm.Models;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Selectors
{
    public class ElectronicsSelector : AbstractSelector, IElectronicsSelector, ISelector<ElectronicsModel, ReduxState>
    {
        public ElectronicsModel SelectModel(ReduxState state)
        {
            bool isExpandedToolbox = state.ToolboxState.ToolboxProperties.Expanded;
            return new ElectronicsModel(
                list: state.ToolboxState.Electronics.List,
                expanded: state.ToolboxState.Electronics.Expanded,
                iconKind: BooleanToCollapseIconDownRight(state.ToolboxState.Electronics.Expanded),
                selectedElectronics: state.ToolboxState.Electronics.Selected,
                headerIconsVisibility: isExpandedToolbox,
                headerOrientation: BooleanToDoubleOrientation(isExpandedToolbox),
                headerShadow: BooleanToStringHeaderShadow(isExpandedToolbox),
                headerBorderThickness: BooleanToHeaderBoderThickness(isExpandedToolbox),
                headerPaddingThickness: BooleanToHeaderPaddingThickness(isExpandedToolbox));
        }
    }
}
