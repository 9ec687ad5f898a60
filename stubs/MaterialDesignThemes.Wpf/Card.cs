// Stand-in for MaterialDesignThemes.Wpf (not served by any registry): the members the project calls, written from its callers.
// A plain content container (the widget frame on a dashboard).
using System.Windows.Controls;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>A content container; it adds nothing to <see cref="ContentControl"/>.</summary>
    public class Card : ContentControl
    {
        public Card()
        {
        }
    }
}
