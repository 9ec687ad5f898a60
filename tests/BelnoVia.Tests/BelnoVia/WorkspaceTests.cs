using System.Linq;
using System.Threading;
using System.Windows;
using BelnoVia.Dto;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;
using BelnoVia.Utils;
using GeneralModuleUi.Dto;
using OptoProductModuleApi.Dtos;
using Unity;
using Xunit;

namespace BelnoVia.Tests.BelnoVia
{
    /// <summary>
    /// The dashboard and widget jobs, as the program's reducers and store carry them out. Their
    /// view executors build models that hold WPF types, which don't load under Mono, so each test
    /// dispatches the actions the executor dispatches.
    /// </summary>
    [Collection("Core loader")]
    public class WorkspaceTests
    {
        private static WidgetWrapperId AddWidget(UnityContainer program, long systemId)
        {
            var widgetId = new WidgetId(new EntityId(systemId, "System"), new EntityId(1, "Board"), null, null);
            program.Store().Dispatch(new AddSystemToDashboardAction(widgetId, new SystemState(new EntityId(systemId, "System")),
                new WidgetContentState(null, new CancellationTokenSource()), -1, false));
            return program.State().WorkspaceState.Dashboards[0].WidgetList.Last().WidgetWrapperId;
        }

        [Fact]
        public void DashboardsAreAddedSwitchedDuplicatedAndRemovedButNeverAllOfThem()
        {
            var program = Program.Start();
            var store = program.Store();
            var first = program.State().WorkspaceState.Dashboards.Single();
            AddWidget(program, 1);

            // WorkspaceContainerViewExecutor.AddDashboard, SelectedDashboardChanged, DuplicateDashboard
            store.Dispatch(new AddDashboardAction(NamingUtils.GetNewDashboardName(), NamingUtils.GetNewDashboardId()));
            Assert.Equal(1, program.State().WorkspaceState.SelectedDashboardIndex);
            store.Dispatch(new SelectedDashboardChangedAction(0));
            store.Dispatch(new DuplicateDashboardAction(NamingUtils.GetDashboardCopyName(first.Name), NamingUtils.GetNewDashboardId()));

            var dashboards = program.State().WorkspaceState.Dashboards;
            Assert.Equal(new[] {first.Name, first.Name + " (Copy)"}, dashboards.Take(2).Select(dashboard => dashboard.Name));
            Assert.Equal(first.WidgetList.Count + 1, dashboards[1].WidgetList.Count);
            Assert.Equal(dashboards[1].Id, dashboards[1].WidgetList.Single().WidgetWrapperId.DashboardId);

            // WorkspaceContainerViewExecutor.RemoveDashboard
            for (var index = dashboards.Count - 1; index >= 0; index--)
            {
                store.Dispatch(new RemoveDashboardAction(index));
            }

            Assert.Single(program.State().WorkspaceState.Dashboards);
            Assert.Equal(0, program.State().WorkspaceState.SelectedDashboardIndex);
        }

        [Fact]
        public void NewWidgetsArePlacedWhereTheDashboardIsScrolledAndCanBeMovedResizedAndBroughtToTheFront()
        {
            var program = Program.Start();
            var store = program.Store();

            // WorkspaceContainerViewExecutor.SaveScrollPosition
            store.Dispatch(new SaveScrollPositionAction(300, 200));
            var first = AddWidget(program, 1);
            var second = AddWidget(program, 2);
            var widgets = program.State().WorkspaceState.Dashboards[0].WidgetList;
            Assert.Equal((310, 210), (widgets[0].Left, widgets[0].Top));
            Assert.Equal((320, 220), (widgets[1].Left, widgets[1].Top));

            // WidgetWrapperViewExecutor.PositionChanged, SizeChanged, PropagateWidgetToTop
            var before = program.State();
            store.Dispatch(new MoveWidgetAction(40, 50, first));
            store.Dispatch(new ResizeWidgetAction(400, 300, first));
            store.Dispatch(new PropagateWidgetToTopAction(first));

            var moved = program.State().WorkspaceState.Dashboards[0].WidgetList.Last();
            Assert.Equal(first, moved.WidgetWrapperId);
            Assert.Equal((40, 50, 400.0, 300.0), (moved.Left, moved.Top, moved.Width, moved.Height));
            Assert.Equal(second, program.State().WorkspaceState.Dashboards[0].WidgetList.First().WidgetWrapperId);
            // The state before the changes is left as it was.
            Assert.Equal((310, 210), (before.WorkspaceState.Dashboards[0].WidgetList[0].Left, before.WorkspaceState.Dashboards[0].WidgetList[0].Top));

            // WidgetWrapperViewExecutor.ResizeDashboard, CloseWidget
            store.Dispatch(new ResizeDashboardAction(first.DashboardId, new Size(1500, 900)));
            store.Dispatch(new RemoveSystemFromDashboardAction(second));
            var dashboard = program.State().WorkspaceState.Dashboards[0];
            Assert.Equal((1500.0, 900.0), (dashboard.Width, dashboard.Height));
            Assert.Equal(new[] {first}, dashboard.WidgetList.Select(widget => widget.WidgetWrapperId));
        }

        [Fact]
        public void ToolboxAndSystemsCollapseAndTheWindowDimsWhileADialogIsOpen()
        {
            var program = Program.Start();
            var store = program.Store();

            // MainWindowViewExecutor.CollapseLeftPanel
            store.Dispatch(new CollapseToolboxAction());
            Assert.False(program.State().ToolboxState.ToolboxProperties.Expanded);
            Assert.Equal(40, program.State().ToolboxState.ToolboxProperties.Width);

            // SystemsViewExecutor.ToggleSystemsCollapse opens the collapsed toolbox again.
            var systemsExpanded = program.State().ToolboxState.Systems.Expanded;
            store.Dispatch(new SystemsToggleCollapseAction());
            Assert.NotEqual(systemsExpanded, program.State().ToolboxState.Systems.Expanded);
            Assert.Equal((205.0, true), (program.State().ToolboxState.ToolboxProperties.Width, program.State().ToolboxState.ToolboxProperties.Expanded));

            // AbstractViewExecutor.OpenDialog dispatches the shadow action before and after.
            store.Dispatch(new ToggleShadowWindowAction());
            Assert.Equal(0.5, program.State().AppWindow.WindowOpacity);
            store.Dispatch(new ToggleShadowWindowAction());
            Assert.Equal(1, program.State().AppWindow.WindowOpacity);
        }
    }
}
