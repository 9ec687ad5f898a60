using BelnoVia.Mvvm.Models;
using GeneralModuleUi.Redux;
using BelnoVia.Redux.State;

namespace BelnoVia.Redux.Selectors
{
    public class ElectronicsSelector : AbstractSelector, IElectronicsSelector, ISelector<ElectronicsModel, ReduxState>
    {
        /// <summary>
        /// Header visuals other than the icon follow the toolbox expansion; the icon follows the
        /// electronics section's own flag.
        /// </summary>
        public ElectronicsModel SelectModel(ReduxState state)
        {
            bool isExpandedToolbox = state.ToolboxState.ToolboxProperties.Expanded;
            return new ElectronicsModel(
                electronics: state.ToolboxState.Electronics.List,
                expanded: state.ToolboxState.Electronics.Expanded,
                electronicsHeaderIcon: BooleanToCollapseIconDownRight(state.ToolboxState.Electronics.Expanded),
                selectedElectronic: state.ToolboxState.Electronics.Selected,
                toolboxIsExpanded: isExpandedToolbox,
                expanderOrientation: BooleanToDoubleOrientation(isExpandedToolbox),
                electronicsHeaderShadow: BooleanToStringHeaderShadow(isExpandedToolbox),
                electronicsHeaderBorderThickness: BooleanToHeaderBoderThickness(isExpandedToolbox),
                electronicsHeaderPaddingThickness: BooleanToHeaderPaddingThickness(isExpandedToolbox));
        }
    }
}
