using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GeneralLensesModule.Mvvm.Models;
using GeneralLensesModule.Mvvm.ViewExecutors;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using LiveCharts;
using LiveCharts.Defaults;

namespace GeneralLensesModule.Mvvm.ViewModels
{
    /// <summary>
    /// Shows a table of points a page of rowsPerPage rows at a time, with its plot; edits go to the
    /// executor.
    /// </summary>
    public abstract class AbstractFocalSystemGridPlotViewModel<TViewExecutor, TModel, TViewModel, TRow> :
        AbstractWidgetRealTimeSliderViewModel<TViewExecutor, TModel, TViewModel>
        where TViewExecutor : IFocalSystemGridPlotViewExecutor<TModel, TRow>
        where TModel : AbstractFocalSystemGridPlotModel<TRow>
        where TViewModel : AbstractFocalSystemGridPlotViewModel<TViewExecutor, TModel, TViewModel, TRow>
    {
        private readonly int _rowsPerPage;
        private ChartValues<ObservablePoint> _stepPointsChart = new ChartValues<ObservablePoint>();
        private ObservableCollection<TRow> _stepPoints = new ObservableCollection<TRow>();
        private int _pointsDataPageOffset;
        private int _pointsDataRowsPerPage;
        private int _pointsDataNumberOfRows;
        private double _progressValue;
        private bool _settingPointsInProgress;

        protected AbstractFocalSystemGridPlotViewModel(int rowsPerPage)
        {
            _rowsPerPage = rowsPerPage;
        }

        public ICommand AddRowToGridCommand { get; set; }
        public ICommand DeleteRowsCommand { get; set; }
        public ICommand InsertRowCommand { get; set; }
        public ICommand NextPageCommand { get; set; }
        public ICommand PreviousPageCommand { get; set; }
        public ICommand DataGridFocusLostCommand { get; set; }

        public override void PostConstructor()
        {
            // The page size goes into the model before base.PostConstructor() runs, so the model
            // already holds it for anything that step does.
            ViewExecutorModule.Model.StepPointsRowsPerPage = _rowsPerPage;
            base.PostConstructor();
        }

        /// <summary>
        /// default(TRow) is what InsertRow passes when nothing is selected, so this always adds the
        /// row at the end.
        /// </summary>
        protected void AddRowToGrid() => ViewExecutorModule.InsertRow(default(TRow));

        /// <summary>
        /// The parameter is the grid's selected rows.
        /// </summary>
        protected void DeleteRows(object rows) => ViewExecutorModule.DeleteRows(((IList) rows).Cast<TRow>().ToList());

        /// <summary>
        /// The new row goes after the last selected one, or at the end when none is selected.
        /// </summary>
        protected void InsertRow(object rows) => ViewExecutorModule.InsertRow(((IList) rows).Cast<TRow>().LastOrDefault());

        /// <summary>
        /// An edited row of the shown page is merged into the points.
        /// </summary>
        protected void UpdatePlotValues(TRow row) => ViewExecutorModule.UpdateStepPoints(StepPoints);

        /// <summary>
        /// Two nulls count as equal, one null as unequal. Otherwise the lists are compared point by
        /// point on X and Y.
        /// </summary>
        protected static bool ObservableCollectionEquals(ChartValues<ObservablePoint> first, ChartValues<ObservablePoint> second)
        {
            if (first == null || second == null)
            {
                return ReferenceEquals(first, second);
            }

            // Count is checked first because Zip stops at the shorter list. double.Equals counts
            // NaN as equal to NaN, unlike ==, so two plots that both hold NaN points compare
            // equal.
            return first.Count == second.Count && first.Zip(second, (a, b) => a.X.Equals(b.X) && a.Y.Equals(b.Y)).All(equal => equal);
        }

        public ChartValues<ObservablePoint> StepPointsChart
        {
            get => _stepPointsChart;
            set => SetProperty(ref _stepPointsChart, value);
        }

        public ObservableCollection<TRow> StepPoints
        {
            get => _stepPoints;
            set => SetProperty(ref _stepPoints, value);
        }

        public int PointsDataPageOffset
        {
            get => _pointsDataPageOffset;
            set => SetProperty(ref _pointsDataPageOffset, value);
        }

        public int PointsDataRowsPerPage
        {
            get => _pointsDataRowsPerPage;
            set => SetProperty(ref _pointsDataRowsPerPage, value);
        }

        public int PointsDataNumberOfRows
        {
            get => _pointsDataNumberOfRows;
            set => SetProperty(ref _pointsDataNumberOfRows, value);
        }

        public double ProgressValue
        {
            get => _progressValue;
            set => SetProperty(ref _progressValue, value);
        }

        public bool SettingPointsInProgress
        {
            get => _settingPointsInProgress;
            set => SetProperty(ref _settingPointsInProgress, value);
        }
    }
}
