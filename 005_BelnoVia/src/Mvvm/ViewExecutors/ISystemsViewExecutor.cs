/*
 * Systems view executor contract over SystemsModel: toggle collapse, refresh, close all, and add a
 * widget for a selected SystemState.
 */
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Dto;
using BelnoVia.Mvvm.Models;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public interface ISystemsViewExecutor : IViewExecutor<SystemsModel>
    {
        void ToggleSystemsCollapse();

        void Refresh();

        void CloseAll();

        void AddNotExistingWidget(SystemState selectedSystem);
    }
}
