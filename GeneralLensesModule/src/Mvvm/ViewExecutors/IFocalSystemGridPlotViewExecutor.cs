using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;

namespace GeneralLensesModule.Mvvm.ViewExecutors
{
    /// <summary>
    /// TRow is the row type of the step-point table that the view edits, pages and reloads.
    /// </summary>
    public interface IFocalSystemGridPlotViewExecutor<TModel, TRow> : IWidgetViewExecutor<TModel>
    {
        void InsertRow(TRow selectedRow);

        void DeleteRows(List<TRow> deleteRowsList);

        void UpdateStepPoints(ObservableCollection<TRow> newRenderedStepPoints);

        void StepPointsNextPage();

        void StepPointsPreviousPage();

        Task GetValuesFromDevice();
    }
}
