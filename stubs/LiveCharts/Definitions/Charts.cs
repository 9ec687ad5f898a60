// Stand-in for LiveCharts (not served by any registry): the members the project calls, written
// from its callers. A chart is a renderer; these are plain data holders and controls.
namespace LiveCharts.Definitions.Charts
{
    /// <summary>
    /// Placeholder only: the project imports this namespace but uses none of its types, and a
    /// namespace exists in an assembly only if some type lives in it.
    /// </summary>
    public static class ChartsNamespacePlaceholder
    {
    }
}
