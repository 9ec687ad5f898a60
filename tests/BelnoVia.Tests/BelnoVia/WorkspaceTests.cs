using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using BelnoVia.Dto;
using BelnoVia.Mvvm.ViewExecutors;
using BelnoVia.Redux.Actions;
using BelnoVia.Redux.State;
using BelnoVia.Tests.EvmeVo;
using BelnoVia.Utils;
using EvmeVo.Dtos;
using GeneralModuleUi.Dto;
using OptoProductModuleApi.Dtos;
using Unity;
using Unity.Resolution;
using Xunit;

namespace BelnoVia.Tests.BelnoVia
{
    /// <summary>
    /// The models of the workspace, the widget wrappers and the toolbox sections hold views or
    /// WPF values built by WPF's own code, so Mono does not build them: the state they would show
    /// is read from the store.
    /// </summary>
    [Collection("Core loader")]
    public class WorkspaceTests
    {
        /// <summary>
        /// What AbstractAddRemoveWidgetViewExecutor dispatches once it has built the widget's view,
        /// which needs WPF.
        /// </summary>
        private static WidgetWrapperId AddWidget(UnityContainer program, long systemId, ProductItemState product = null)
        {
            // The board id is fixed. A widget without a product has null product fields.
            var widgetId = new WidgetId(new EntityId(systemId, "System"), new EntityId(1, "Board"), product?.Id, product?.Properties);
            program.Store().Dispatch(new AddSystemToDashboardAction(widgetId, new SystemState(new EntityId(systemId, "System")),
                new WidgetContentState(null, new CancellationTokenSource()), -1, false));
            // The widget just dispatched is the last one on the first dashboard.
            return program.State().WorkspaceState.Dashboards[0].WidgetList.Last().WidgetWrapperId;
        }

        [Fact]
        public void DashboardsAreAddedSwitchedDuplicatedAndRemovedButNeverAllOfThem()
        {
            var program = Program.Start();
            var workspace = program.Resolve<IWorkspaceContainerViewExecutor>();
            // The program starts with exactly one dashboard.
            var first = program.State().WorkspaceState.Dashboards.Single().Name;
            AddWidget(program, 1);

            workspace.AddDashboard();
            Assert.Equal(1, program.State().WorkspaceState.SelectedDashboardIndex);
            // The first dashboard is selected again, so that the copy is made of it, widget
            // included.
            workspace.SelectedDashboardChanged(0);
            // What DuplicateDashboard dispatches for the selected dashboard.
            program.Store().Dispatch(new DuplicateDashboardAction(NamingUtils.GetDashboardCopyName(first), NamingUtils.GetNewDashboardId()));

            var dashboards = program.State().WorkspaceState.Dashboards;
            // The copy is inserted right after the original, ahead of the dashboard added above.
            // Hence Take(2).
            Assert.Equal(new[] {first, first + " (Copy)"}, dashboards.Take(2).Select(dashboard => dashboard.Name));
            // The copied widget's wrapper id points at the copy's dashboard, not the original's.
            Assert.Equal(dashboards[1].Id, dashboards[1].WidgetList.Single().WidgetWrapperId.DashboardId);

            program.Store().Dispatch(new RemoveSystemFromDashboardAction(dashboards[0].WidgetList.Single().WidgetWrapperId));
            program.Store().Dispatch(new RemoveSystemFromDashboardAction(dashboards[1].WidgetList.Single().WidgetWrapperId));
            // Removed from the last index down, so removing one does not shift the indices still
            // to come. The last dashboard left is refused.
            for (var index = dashboards.Count - 1; index >= 0; index--)
            {
                workspace.RemoveDashboard(index);
            }

            Assert.Single(program.State().WorkspaceState.Dashboards);
            Assert.Equal(0, program.State().WorkspaceState.SelectedDashboardIndex);
        }

        [Fact]
        public void NewWidgetsArePlacedWhereTheDashboardIsScrolledAndCanBeMovedResizedAndBroughtToTheFront()
        {
            var program = Program.Start();

            // New widgets are offset from the scroll position by 10 per widget. With scroll (300,
            // 200), the first lands at (310, 210) and the second at (320, 220).
            program.Resolve<IWorkspaceContainerViewExecutor>().SaveScrollPosition(300, 200);
            var first = AddWidget(program, 1);
            var second = AddWidget(program, 2);
            var widgets = program.State().WorkspaceState.Dashboards[0].WidgetList;
            Assert.Equal((310, 210), (widgets[0].Left, widgets[0].Top));
            Assert.Equal((320, 220), (widgets[1].Left, widgets[1].Top));

            // Snapshot kept to check that the changes build new state and leave this one as it
            // was.
            var before = program.State();
            // ParameterOverride matches the constructor parameter by name, so this string must
            // equal that name exactly.
            var wrapper = program.Resolve<IWidgetWrapperViewExecutor>(new ParameterOverride("widgetWrapperIdId", first));
            // A Left of 40.7 is stored as 40, as the assert below expects.
            wrapper.PositionChanged(40.7, 50, first);
            wrapper.SizeChanged(400, 300, first);
            // Bringing a widget to the front moves it to the end of the list.
            wrapper.PropagateWidgetToTop(first);
            wrapper.ResizeDashboard(first.DashboardId, new Size(1500, 900));

            var dashboard = program.State().WorkspaceState.Dashboards[0];
            var moved = dashboard.WidgetList.Last();
            Assert.Equal((40, 50, 400.0, 300.0), (moved.Left, moved.Top, moved.Width, moved.Height));
            Assert.Equal(new[] {second, first}, dashboard.WidgetList.Select(widget => widget.WidgetWrapperId));
            Assert.Equal((1500.0, 900.0), (dashboard.Width, dashboard.Height));
            // The state before the changes is left as it was.
            Assert.Equal(new[] {first, second}, before.WorkspaceState.Dashboards[0].WidgetList.Select(widget => widget.WidgetWrapperId));
            Assert.Equal(310, before.WorkspaceState.Dashboards[0].WidgetList[0].Left);
        }

        [Fact]
        public void AWidgetOfALensIsOpenedAgainBesideTheSameWidgetOfTheBoardAlone()
        {
            var program = Program.Start();
            var board = new ElectronicItemState(new EntityId(1, "Board"), new ElectronicProperties(new ElectronicType("ICC-4C"), "ICC4C123"));
            var lens = new ProductItemState(new EntityId(5, "Lens"), board.Id, new ProductProperties(new ProductType("EL-16-40-TC"), "P1"));
            AddWidget(program, 1);
            AddWidget(program, 1, lens);

            // Widgets of system 1 exist both for the board alone and for the lens. The new widget
            // must still be the lens's.
            program.Resolve<IElectronicsViewExecutor>().AddWidgetToDashboard(new SystemState(new EntityId(1, "System")), board, lens);

            Assert.Equal(lens.Id, program.State().WorkspaceState.Dashboards[0].WidgetList.Last().WidgetWrapperId.WidgetId.ProductId);
        }

        [Fact]
        public async Task ToolboxAndSystemsCollapseTheWindowDimsBehindADialogAndNotificationsOpenAndClose()
        {
            var program = Program.Start();
            var window = program.Resolve<IMainWindowViewExecutor>();

            window.CollapseLeftPanel();
            // Collapsed, the toolbox is 40 wide; expanded again, it is 205.
            Assert.Equal((40.0, false), (program.State().ToolboxState.ToolboxProperties.Width, program.State().ToolboxState.ToolboxProperties.Expanded));
            var systemsExpanded = program.State().ToolboxState.Systems.Expanded;
            // Expanding the systems opens the collapsed toolbox again.
            program.Resolve<ISystemsViewExecutor>().ToggleSystemsCollapse();
            Assert.NotEqual(systemsExpanded, program.State().ToolboxState.Systems.Expanded);
            Assert.Equal((205.0, true), (program.State().ToolboxState.ToolboxProperties.Width, program.State().ToolboxState.ToolboxProperties.Expanded));

            // The splash screen, like every dialog, dims the main window while it is shown.
            var splash = program.Resolve<ISplashScreenViewExecutor>();
            // Opacity toggles between 0.5 and 1.
            splash.ToggleShadow();
            Assert.Equal(0.5, program.State().AppWindow.WindowOpacity);
            splash.ToggleShadow();
            Assert.Equal(1, program.State().AppWindow.WindowOpacity);

            ((MainWindowViewExecutor) window).ShowNotification("Connected", ENotificationType.Info, 300);
            await Task.Delay(150);
            Assert.Equal("Connected", program.State().AppWindow.NotificationPropertiesState.Notifications.Single().NotificationText);
            await Task.Delay(600);
            Assert.Empty(program.State().AppWindow.NotificationPropertiesState.Notifications);
        }
    }
}
