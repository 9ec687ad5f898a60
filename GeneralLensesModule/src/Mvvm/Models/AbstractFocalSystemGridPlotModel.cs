using System.Collections.ObjectModel;
using GeneralModuleUi.Mvvm.Module.Model;
using LiveCharts;
using LiveCharts.Defaults;

namespace GeneralLensesModule.Mvvm.Models
{
    /// <summary>
    /// A table of points shown a page at a time, with the plot drawn from them.
    /// </summary>
    public abstract class AbstractFocalSystemGridPlotModel<TRow> : AbstractWidgetModel
    {
        protected AbstractFocalSystemGridPlotModel(params ActionButtonContextMenuItem[] actionList) : base(actionList)
        {
        }

        /// <summary>
        /// Holds every row; the class shows them a page at a time. The setters only replace the
        /// references and raise nothing themselves.
        /// </summary>
        public ObservableCollection<TRow> StepPoints { get; set; } = new ObservableCollection<TRow>();

        public ObservableCollection<TRow> RenderedStepPoints { get; set; } = new ObservableCollection<TRow>();

        public ChartValues<ObservablePoint> StepPointsChart { get; set; } = new ChartValues<ObservablePoint>();

        public int StepPointsPageOffset { get; set; }

        public int StepPointsRowsPerPage { get; set; }

        public int StepPointsNumberOfRows { get; set; }

        public double ProgressValue { get; set; }

        public bool SettingPointsInProgress { get; set; }
    }
}
