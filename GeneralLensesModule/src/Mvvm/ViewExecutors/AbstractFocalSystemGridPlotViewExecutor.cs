using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GeneralLensesModule.Mvvm.Models;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;

namespace GeneralLensesModule.Mvvm.ViewExecutors
{
    /// <summary>
    /// Edits a table of points shown a page at a time and keeps the plot drawn from them.
    /// </summary>
    public abstract class AbstractFocalSystemGridPlotViewExecutor<TModel, TRow> : AbstractWidgetViewExecutor<TModel>,
        IFocalSystemGridPlotViewExecutor<TModel, TRow> where TModel : AbstractFocalSystemGridPlotModel<TRow>
    {
        public abstract Task GetValuesFromDevice();

        public abstract void InsertRow(TRow selectedRow);

        public abstract void DeleteRows(List<TRow> deleteRowsList);

        public abstract void UpdateStepPoints(ObservableCollection<TRow> newRenderedStepPoints);

        protected abstract void UpdatePlotPoints();

        /// <summary>
        /// Redraws the plot and the shown page from the points and tells the view.
        /// </summary>
        protected void UpdatePlot()
        {
            UpdatePlotPoints();
            UpdateRenderedPlotPoints();
            PropagateModelChange(Model);
        }

        protected void UpdateRenderedPlotPoints()
        {
            Model.RenderedStepPoints = new ObservableCollection<TRow>(Model.StepPoints.Skip(Model.StepPointsPageOffset).Take(Model.StepPointsRowsPerPage));
            Model.StepPointsNumberOfRows = Model.StepPoints.Count;
        }

        /// <summary>
        /// The y at x on the line through (x1, y1) and (x2, y2).
        /// </summary>
        protected double GetLinearExtrapolation(double x, double x1, double x2, double y1, double y2)
        {
            return y1 + (x - x1) * (y2 - y1) / (x2 - x1);
        }

        public void StepPointsNextPage()
        {
            var nextOffset = Model.StepPointsPageOffset + Model.StepPointsRowsPerPage;
            if (nextOffset < Model.StepPoints.Count)
            {
                Model.StepPointsPageOffset = nextOffset;
                UpdateRenderedPlotPoints();
                PropagateModelChange(Model);
            }
        }

        public void StepPointsPreviousPage()
        {
            Model.StepPointsPageOffset = System.Math.Max(0, Model.StepPointsPageOffset - Model.StepPointsRowsPerPage);
            UpdateRenderedPlotPoints();
            PropagateModelChange(Model);
        }
    }
}
