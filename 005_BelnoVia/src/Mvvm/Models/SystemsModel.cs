/*
 * Systems toolbox section state: system stages and other systems as two separate immutable lists
 * of SystemState, plus the inherited header fields. Unlike the electronics and product models it
 * keeps no selected item. SystemState compares by name, so either list can be sorted with the
 * default comparer.
 */
using System.Collections.Immutable;
using System.Windows;
using BelnoVia.Dto;

namespace BelnoVia.Mvvm.Models
{
    public class SystemsModel : AbstractToolboxModel
    {
        public ImmutableList<SystemState> SystemsStagesList { get; }

        public ImmutableList<SystemState> OtherSystemsList { get; }


        public SystemsModel(
            ImmutableList<SystemState> systemsStagesList,
            ImmutableList<SystemState> otherSystemsList,
            bool expanded,
            string iconKind,
            bool headerIconsVisibility,
            double headerOrientation,
            string headerShadow,
            Thickness headerBorderThickness,
            Thickness headerPaddingThickness)
        {
            SystemsStagesList = systemsStagesList;
            OtherSystemsList = otherSystemsList;
            Expanded = expanded;
            IconKind = iconKind;
            HeaderIconsVisibility = headerIconsVisibility;
            HeaderOrientation = headerOrientation;
            HeaderShadow = headerShadow;
            HeaderBorderThickness = headerBorderThickness;
            HeaderPaddingThickness = headerPaddingThickness;
        }
    }
}
