/*
 * Root state with the app window, toolbox, workspace and dialog slices. Because it derives from
 * AbstractCopy, reducers can call Copy and then replace a single slice, as the widget reducer path
 * does with WorkspaceState.
 */
using System.Collections.Immutable;
using GeneralModuleUi.Dto;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Redux.State
{
    public class ReduxState : AbstractCopy<ReduxState>
    {
        public AppWindow AppWindow { get; set; }

        public ToolboxState ToolboxState { get; set; }

        public WorkspaceState WorkspaceState { get; set; }

        public DialogState DialogState { get; set; }

        public ReduxState(AppWindow appWindow, ToolboxState toolboxState,
            WorkspaceState workspaceState, DialogState dialogState)
        {
            AppWindow = appWindow;
            ToolboxState = toolboxState;
            WorkspaceState = workspaceState;
            DialogState = dialogState;
        }
    }
}
