/*
 * Builds the systems section model by splitting the state's systems into two lists filtered by the
 * portfolio configuration. The first holds the systems available for the selected electronic's
 * type. The second holds the selected product's main systems in configured order, followed by its
 * other systems. Both lists are empty when the state has no systems, and the first is also empty
 * when no electronic is selected.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using GeneralModuleUi.Redux;
using BelnoVia.Dto;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.State;
using EvmeVo.Holders;
using OptoProductModuleApi.Dtos;
using Unity;

namespace BelnoVia.Redux.Selectors
{
    public class SystemsSelector : AbstractSelector, ISystemsSelector, ISelector<SystemsModel, ReduxState>
    {
        /// <summary>
        /// Source of the per-type system id lists; Unity sets it before SelectModel runs.
        /// </summary>
        private IPortfolioConfigurationHolder _configurationHolder;
        [Dependency]
        public IPortfolioConfigurationHolder DeviceConfigurationHolder { set => _configurationHolder = value; }

        public SystemsModel SelectModel(ReduxState state)
        {
            // Toolbox-wide flag for the header visuals; Systems.Expanded below chooses the section
            // icon.
            bool expanded = state.ToolboxState.ToolboxProperties.Expanded;
            // With no electronic selected there are no systems of it to show.
            var filteredElectronicSystems = state.ToolboxState.Systems.List.IsEmpty || state.ToolboxState.Electronics.Selected == null ? ImmutableList<SystemState>.Empty : GetElectronicSystems(state.ToolboxState.Systems.List, state.ToolboxState.Electronics.Selected.Properties.Type).ToImmutableList(); // restricting systems to only these connected with chosen electronic
            // Union keeps the main systems first and drops any other system already in that list.
            // With no product selected, null is passed as the product type.
            var filteredProductSystems = state.ToolboxState.Systems.List.IsEmpty ? ImmutableList<SystemState>.Empty : GetProductMainSystems(state.ToolboxState.Systems.List, state.ToolboxState.Products.Selected?.Properties.Type).Union(GetProductOtherSystems(state.ToolboxState.Systems.List, state.ToolboxState.Products.Selected?.Properties.Type)).ToImmutableList(); // restricting systems to only these connected with chosen product
            return new SystemsModel(
                    systemsStagesList: filteredElectronicSystems.ToImmutableList(),
                    otherSystemsList: filteredProductSystems.ToImmutableList(),
                    expanded: state.ToolboxState.Systems.Expanded,
                    iconKind: BooleanToCollapseIconDownRight(state.ToolboxState.Systems.Expanded),
                    headerIconsVisibility: expanded,
                    headerOrientation: BooleanToDoubleOrientation(expanded),
                    headerShadow: BooleanToStringHeaderShadow(expanded),
                    headerBorderThickness: BooleanToHeaderBoderThickness(expanded),
                    headerPaddingThickness: BooleanToHeaderPaddingThickness(expanded));
        }

        /// <summary>
        /// Orders by the configured list, not by state. For example, main systems [7, 3] and state
        /// systems [3, 5, 7] filter to [3, 7], and the index map 7→0, 3→1 sorts them to [7, 3].
        /// ToDictionary throws if the configured list repeats an id.
        /// </summary>
        private ImmutableList<SystemState> GetProductMainSystems(ImmutableList<SystemState> stateSystems, ProductType productId)
        {
            IImmutableList<long> orderedSystems = _configurationHolder.GetMainSystems(productId);
            Dictionary<long, int> indexedSystems = orderedSystems
                .Select((id, index) => new { Id = id, Index = index })
                .ToDictionary(i => i.Id, i => i.Index);
            return stateSystems
                .Where(system => orderedSystems.Contains(system.Id.Id))
                .Select(item => new { Index = indexedSystems[item.Id.Id], Source = item })
                .OrderBy(item => item.Index)
                .Select(item => item.Source)
                .ToImmutableList();
        }

        private ImmutableList<SystemState> GetProductOtherSystems(ImmutableList<SystemState> stateSystems, ProductType productId)
        {
            // Keeps the state's order; GetOtherSystems is queried again for each system.
            return stateSystems
                .Where(system => _configurationHolder.GetOtherSystems(productId).Contains(system.Id.Id))
                .ToImmutableList();
        }

        private ImmutableList<SystemState> GetElectronicSystems(ImmutableList<SystemState> stateSystems, ElectronicType electronicId)
        {
            // Keeps the state's order; GetAvailableSystems is queried again for each system.
            return stateSystems
                .Where(system => _configurationHolder.GetAvailableSystems(electronicId).Contains(system.Id.Id))
                .ToImmutableList();
        }
    }
}
