// Stand-in for LiveCharts (not served by any registry): the members the project calls, written
// from its callers. A chart is a renderer; these are plain data holders and controls.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace LiveCharts
{
    /// <summary>
    /// The untyped view of a series' values, so a series can hold values of any point type and
    /// callers can clear them without knowing the type.
    /// </summary>
    public interface IChartValues : IList, INotifyCollectionChanged
    {
    }

    /// <summary>
    /// The values of one series: an observable list with a bulk add.
    /// </summary>
    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
        public ChartValues()
        {
        }

        public ChartValues(IEnumerable<T> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Appends every item in order; each raises its own change notification.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }

            foreach (var item in items)
            {
                Add(item);
            }
        }
    }
}
