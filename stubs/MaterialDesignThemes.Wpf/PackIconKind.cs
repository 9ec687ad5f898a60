// Stand-in for MaterialDesignThemes.Wpf (not served by any registry): the icon kinds the project
// names, written from its callers.
namespace MaterialDesignThemes.Wpf
{
    public enum PackIconKind
    {
        ArrowExpandUp,
        ArrowExpandDown,
    }
}
