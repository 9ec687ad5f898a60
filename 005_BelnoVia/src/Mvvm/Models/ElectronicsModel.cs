/*
 * Read-only view of the electronics toolbox section: the list of electronics and the selected one,
 * plus the header fields from AbstractToolboxModel. List and SelectedItem are get-only, while the
 * inherited header properties stay settable.
 */
using System.Collections.Immutable;
using System.Windows;
using EvmeVo.Dtos;

namespace BelnoVia.Mvvm.Models
{
    public class ElectronicsModel:AbstractToolboxModel
    {
        public ImmutableList<ElectronicItemState> List { get; }

        public ElectronicItemState SelectedItem { get; }


        public ElectronicsModel(
            ImmutableList<ElectronicItemState> list,
            bool expanded,
            string  iconKind,
            ElectronicItemState selectedElectronics,
            bool headerIconsVisibility,
            double headerOrientation,
            string headerShadow,
            Thickness headerBorderThickness,
            Thickness headerPaddingThickness)
        {
            // The ImmutableList is stored as given and cannot change afterwards, so the model
            // keeps the exact snapshot it was built from.
            List = list;
            Expanded = expanded;
            IconKind = iconKind;
            // The selectedElectronics argument becomes SelectedItem, which nothing can reassign
            // after construction.
            SelectedItem = selectedElectronics;
            HeaderIconsVisibility = headerIconsVisibility;
            HeaderOrientation = headerOrientation;
            HeaderShadow = headerShadow;
            HeaderBorderThickness = headerBorderThickness;
            HeaderPaddingThickness = headerPaddingThickness;
        }
    }
}
