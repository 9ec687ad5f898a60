// Stand-in for LiveCharts (not served by any registry): the members the project calls, written
// from its callers. A chart is a renderer; these are plain data holders and controls.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LiveCharts
{
    /// <summary>
    /// What a series exposes independently of the UI toolkit: a title and its values.
    /// </summary>
    public interface ISeriesView
    {
        string Title { get; set; }

        IChartValues Values { get; set; }
    }

    /// <summary>
    /// The series shown by one chart, in order.
    /// </summary>
    public class SeriesCollection : ObservableCollection<ISeriesView>
    {
        public SeriesCollection()
        {
        }

        public SeriesCollection(IEnumerable<ISeriesView> series)
            : base(series)
        {
        }
    }

    /// <summary>
    /// Which axes a chart lets the user zoom.
    /// </summary>
    public enum ZoomingOptions
    {
        None,
        X,
        Y,
        Xy
    }
}
