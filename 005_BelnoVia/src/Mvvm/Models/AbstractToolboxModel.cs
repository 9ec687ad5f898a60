/*
 * Holds the header and expand state shared by the electronics, product and systems toolbox models,
 * whose constructors set all seven properties. Thickness is the WPF type.
 */
using System.Windows;

namespace BelnoVia.Mvvm.Models
{
    public abstract class AbstractToolboxModel
    {
        public bool Expanded { get; set; }

        public string IconKind { get; set; }

        public bool HeaderIconsVisibility { get; set; }

        public double HeaderOrientation { get; set; }

        public string HeaderShadow { get; set; }

        public Thickness HeaderBorderThickness { get; set; }

        public Thickness HeaderPaddingThickness { get; set; }
    }
}
