/*
 * Describes one dashboard by its name, id, size and ordered list of widgets.
 */
using System.Collections.Immutable;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.State
{
    public class DashboardState : AbstractCopy<DashboardState>
    {
        public string Name { get; set; }
        public long Id { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public ImmutableList<WidgetWrapperState> WidgetList { get; set; }

        /// <summary>
        /// When Width and Height are omitted they default to double.NaN, which
        /// DoubleGridLengthConverter turns into an Auto grid length rather than a fixed size.
        /// </summary>
        public DashboardState(string name, ImmutableList<WidgetWrapperState> widgetList, long id, double width = double.NaN, double height = double.NaN)
        {
            Name       = name;
            WidgetList = widgetList;
            Id         = id;
            Width = width;
            Height = height;
        }
    }
}
