/*
 * Holds the electronics list shown in the toolbox, whether that section is expanded and the
 * currently selected item.
 */
using System.Collections.Immutable;
using EvmeVo.Dtos;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.State
{
    public class ElectronicsState : AbstractCopy<ElectronicsState>
    {
        public ImmutableList<ElectronicItemState> List { get; set; }
        public bool Expanded { get; set; }
        /// <summary>
        /// Selected is a separate reference. The constructor stores it as given, without requiring
        /// it to be an element of List, and accepts null.
        /// </summary>
        public ElectronicItemState Selected { get; set; }

        public ElectronicsState(ImmutableList<ElectronicItemState> list, bool expanded, ElectronicItemState selected)
        {
            List = list;
            Expanded = expanded;
            Selected = selected;
        }
    }
}
