/*
 * Main window actions: collapse the left toolbox panel, open the About dialog, and add a widget
 * for a system through AddNotExistingWidget.
 */
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Dto;
using BelnoVia.Mvvm.Models;
using BelnoVia.Redux.State;
using EvmeVo.Dtos;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public interface IMainWindowViewExecutor : IViewExecutor<MainWindowModel>
    {
	    void CollapseLeftPanel();
	    void OpenAboutDialog();
        void AddNotExistingWidget(SystemState selectedSystem);
    }
}
