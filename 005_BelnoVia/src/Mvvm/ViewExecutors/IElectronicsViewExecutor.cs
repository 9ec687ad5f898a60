/*
 * Actions of the electronics toolbox section: add, rename, select and disconnect electronics, show
 * an electronic's error window, and place system widgets on dashboards.
 */
using System.Threading.Tasks;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Dto;
using BelnoVia.Mvvm.Models;
using EvmeVo.Dtos;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public interface IElectronicsViewExecutor : IViewExecutor<ElectronicsModel>
    {
        void RenameSelectedElectronic(ElectronicItemState selectedElectronic);

        Task AddElectronic();

        Task DisconnectAll();

        void SelectedElectronicChanged(ElectronicItemState selectedElectronics);

        void ToggleElectronicsCollapse();

        /// <summary>
        /// removeWidgets defaults to true when the caller leaves it out.
        /// </summary>
        Task Disconnect(ElectronicItemState selected, bool removeWidgets = true);

        void AddNotExistingWidget(SystemState selectedSystem);

        /// <summary>
        /// Takes the system together with the selected electronic and product, so the widget is
        /// tied to that pair; dashboardId is -1 unless a caller gives one.
        /// </summary>
        void AddWidgetToDashboard(SystemState selectedSystem, ElectronicItemState selectedElectronics,
            ProductItemState selectedProducts, long dashboardId = -1);

        void ShowErrorWindow(ElectronicItemState electronic);

        ElectronicSelectionResult GetElectronicSelectionResult();
    }
}
