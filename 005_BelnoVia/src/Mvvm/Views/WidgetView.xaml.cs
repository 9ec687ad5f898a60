/*
 * Lets the user drag a widget around a Canvas and resize it, snapping to a 10-unit grid, and
 * enlarges the dashboard Grid when a widget extends past its edge. A left press in the top 40
 * units starts a move, and ResizeStart on a handle starts a resize. Both capture the mouse and
 * record the shared state (_mode, MovingObject, WidgetId, FirstPos). Mouse moves then update the
 * position or size live, and the preview left-button-up commits the result to the
 * WidgetWrapperViewModel, brings the widget to the top and clears the state. Size changes also
 * grow the dashboard from the view model's Left/Top, and a wheel handler decides whether an inner
 * ScrollViewer or an outer element scrolls.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using BelnoVia.Mvvm.ViewModel;
using BelnoVia.Resources;
using BelnoVia.Utils;

namespace BelnoVia.Mvvm.Views
{
    /// <summary>
    /// Interaction logic for WidgetWrapperView.xaml
    /// </summary>
    public partial class WidgetView : UserControl
    {
        #region Private fields

        /// <summary>
        /// The current pointer gesture: Move is set by a header press, Resize by ResizeStart, and
        /// None means mouse moves are ignored.
        /// </summary>
        private enum EMouseMode
        {
            None,
            Resize,
            Move
        }

        private EMouseMode _mode = EMouseMode.None;
        /// <summary>
        /// Grid step in WPF units, used to snap final positions and live resize sizes.
        /// </summary>
        private const int GridSizeConst = 10;
        /// <summary>
        /// Candidate dashboard size, written by the Update methods and read by their caller right
        /// after they return.
        /// </summary>
        private double _newWidth;
        private double _newHeight;

        #endregion

        #region Constructors

        public WidgetView()
        {
            InitializeComponent();
        }



        #endregion

        #region Events

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            OpenContextMenuUtils.OpenContextMenu(sender, e);
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var movingObject = (sender as FrameworkElement);
            var position = e.GetPosition(movingObject);

            // Only a press within 40 units of the element's top starts a move; presses lower down
            // leave the mode as None.
            if (position.Y < 40 && movingObject != null)
            {
                MovingObject = movingObject;
                // The element's Tag is expected to hold the widget's id; with the 'as' cast, any
                // other Tag gives null.
                WidgetId = MovingObject.Tag as GeneralModuleUi.Dto.WidgetWrapperId;
                FirstPos = position;
                // The capture keeps move and button-up events coming to this element even when a
                // fast drag leaves its bounds.
                Mouse.Capture(MovingObject);
                _mode = EMouseMode.Move;
            }


        }

        public Point FirstPos { get; set; }
        public FrameworkElement MovingObject { get; set; }

        public GeneralModuleUi.Dto.WidgetWrapperId WidgetId { get; private set; }

        private void UIElement_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (MovingObject != null)
            {
                // On release the move is snapped to the grid and committed to the view model; a
                // resize leaves the widget where it is.
                if (_mode == EMouseMode.Move) MoveWidget(e, true);

                // After the snapped move, this checks whether the widget's right or bottom edge
                // passes the dashboard Grid and sends the grown size if either does.
                if (_mode == EMouseMode.Move && EnlargeCanvas(sender, e))
                {
                    ((WidgetWrapperViewModel)DataContext).ResizeDashboard(WidgetId.DashboardId, new Size(_newWidth, _newHeight));
                } 

                // A resize reports the final Width and Height, which were already snapped during
                // the drag.
                if (_mode == EMouseMode.Resize)
                {
                    ((WidgetWrapperViewModel)DataContext).SizeChanged(MovingObject.Width, MovingObject.Height, WidgetId);
                    ((WidgetWrapperViewModel)DataContext).PropagateWidgetToTop(WidgetId);
                }

                // The capture is released only when a drag was tracked.
                Mouse.Capture(null);
            }
            // Reset outside the check, so any release leaves the view idle and drops the
            // references.
            _mode = EMouseMode.None;
            WidgetId = null;
            MovingObject = null;
        }

        private void UIElement_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (MovingObject != null)
            {
                switch (_mode)
                {
                    case EMouseMode.Resize:
                    {
                        var position = e.GetPosition(MovingObject);
                        // The position is relative to the widget, so it measures from the widget's
                        // top-left corner, rounded down to the grid with a minimum of 20. For
                        // example, X 137 gives 130, and X 15 gives 10, which is raised to 20.
                        MovingObject.Width = Math.Max(20, position.X - position.X % GridSizeConst);
                        MovingObject.Height = Math.Max(20, position.Y - position.Y % GridSizeConst);
                        break;
                    }
                    case EMouseMode.Move:
                    {
                        // While dragging, the gridSize is 1 and the view model is left untouched;
                        // only the release snaps to 10 and commits.
                        if (e.LeftButton == MouseButtonState.Pressed)
                        {
                            MoveWidget(e, false);
                        }

                        break;
                    }
                    default:
                        return;
                }
            }
        }

        private bool EnlargeCanvas(object sender, MouseEventArgs e)
        {
            // Looks for the nearest ancestor Grid, taken as the dashboard; with none found, no
            // enlargement is reported.
            var gridDashboard = ((UIElement)sender).FindParentElement<Grid>();
            // Both checks always run (non-short-circuit |), so each candidate comes from this
            // call.
            return gridDashboard != null && (UpdateWidth(e, gridDashboard) | UpdateHeight(e, gridDashboard));
        }

        private bool UpdateHeight(MouseEventArgs e, Grid canvas)
        {
            _newHeight = canvas.ActualHeight;
            var positonYParent = e.GetPosition((Canvas)MovingObject.Parent).Y;
            var posionYObject = e.GetPosition(MovingObject).Y;
            // Pointer Y in the Canvas minus pointer Y in the widget gives the widget's top, and
            // adding its height gives its bottom edge. _newHeight keeps the Grid's current height
            // unless the widget's bottom edge is greater.
            var newHeight = positonYParent + MovingObject.ActualHeight - posionYObject;

            if (newHeight > _newHeight)
            {
                _newHeight = newHeight;
                return true;
            }

            return false;
        }

        private bool UpdateWidth(MouseEventArgs e, Grid canvas)
        {
            // Same as UpdateHeight on the X axis: the widget's left plus its width is its right
            // edge, compared against the Grid's width.
            _newWidth = canvas.ActualWidth;
            var positonXParent = e.GetPosition((Canvas)MovingObject.Parent).X;
            var positonXObject = e.GetPosition(MovingObject).X;
            var newWidth = positonXParent + MovingObject.ActualWidth - positonXObject;

            if (newWidth > _newWidth)
            {
                _newWidth = newWidth;
                return true;
            }

            return false;
        }

        private void MoveWidget(MouseEventArgs e, bool propagate)
        {
            var canvas = (Canvas)MovingObject.Parent;
            var position = e.GetPosition(canvas);
            // The grid is 10 for the committed release and 1 for the live drag.
            var gridSize = propagate ? GridSizeConst : 1;
            var left = GetCoordinates(position.X, FirstPos.X, gridSize);
            var top = GetCoordinates(position.Y, FirstPos.Y, gridSize);
            MovingObject.SetValue(Canvas.LeftProperty, left);
            MovingObject.SetValue(Canvas.TopProperty, top);

            // Only the committed position reaches the view model, after which the widget is raised
            // above the others.
            if (propagate)
            {
                ((WidgetWrapperViewModel)DataContext).PositionChanged(left, top, WidgetId);
                ((WidgetWrapperViewModel)DataContext).PropagateWidgetToTop(WidgetId);
            }
        }

        private double GetCoordinates(double currentPosition, double firstPos, int gridSize)
        {
            // The offset from the press point is truncated toward zero to a multiple of gridSize
            // and clamped at 0. For example, 137 and 12 with grid 10 give 125 − 5 = 120, while 5
            // and 12 give −7 − (−7) = 0.
            var result = currentPosition - firstPos - (currentPosition - firstPos) % gridSize;

            return Math.Max(0, result);
        }

        private void ResizeStart(object sender, MouseButtonEventArgs e)
        {
            if (Mouse.Capture(sender as FrameworkElement))
            {

                // The handle's tree position fixes the widget as the grandparent of the handle's
                // parent, and the id comes from the Tag of the Panel two levels above that. A
                // different nesting makes the Panel or Card casts throw.
                MovingObject = (FrameworkElement)TreeHelper.GetParentObject(TreeHelper.GetParentObject(((FrameworkElement)sender).Parent));
                WidgetId = ((Panel)TreeHelper.GetParentObject(TreeHelper.GetParentObject(MovingObject))).Tag as GeneralModuleUi.Dto.WidgetWrapperId;

                // The Card around the widget gets NaN (auto) width and height, so it follows the
                // widget's size as the drag changes it.
                _mode = EMouseMode.Resize;
                ((Card)TreeHelper.GetParentObject(MovingObject)).Width = double.NaN;
                ((Card)TreeHelper.GetParentObject(MovingObject)).Height = double.NaN;
            }
        }

        private void ResizeEnd(object sender, MouseButtonEventArgs e)
        {
            // Only acts during a resize, so it cannot end a move; the commit to the view model
            // happens in the preview button-up.
            if (_mode == EMouseMode.Resize)
            {
                _mode = EMouseMode.None;
                Mouse.Capture(null);
            }
        }

        /// <summary>
        /// Checks the view model's Left/Top plus the new size against the dashboard Grid. The
        /// candidates start at the Grid's size, so a dimension that does not grow is passed
        /// unchanged.
        /// </summary>
        private void FrameworkElement_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var widget = (WidgetWrapperViewModel)DataContext;
            var gridDashboard = ((UIElement)sender).FindParentElement<Grid>();
            _newWidth = gridDashboard.ActualWidth;
            _newHeight = gridDashboard.ActualHeight;

            // With ||, the height check runs only when the width fits, so a call that widens the
            // dashboard passes the Grid's current height.
            if (UpdateWidthAfterResize(e, gridDashboard, widget) || UpdateHeightAfterResize(e, gridDashboard, widget))
            {
                widget.ResizeDashboard(widget.Id.DashboardId, new Size(_newWidth, _newHeight));
            }
        }

        private bool UpdateHeightAfterResize(SizeChangedEventArgs e, Grid canvas, WidgetWrapperViewModel widget)
        {
            // Both sides are rounded to three decimals so floating-point noise is not seen as
            // overflow; for example, 400.0001 and 400.0004 both round to 400, and no resize is
            // made.
            if (Math.Round(canvas.ActualHeight, 3) < Math.Round(widget.Top + e.NewSize.Height, 3))
            {
                _newHeight = widget.Top + e.NewSize.Height;

                return true;
            }

            return false;
        }

        private bool UpdateWidthAfterResize(SizeChangedEventArgs e, Grid canvas, WidgetWrapperViewModel widget)
        {
            if (Math.Round(canvas.ActualWidth, 3) < Math.Round(widget.Left + e.NewSize.Width, 3))
            {
                _newWidth = widget.Left + e.NewSize.Width;

                return true;
            }

            return false;
        }


        /// <summary>
        /// Let a visible ScrollViewer handle the wheel itself, otherwise propagate it outwards
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UIElement_OnPreviewMouseWheelWidgetScrollViewer(object sender, MouseWheelEventArgs e)
        {
            // An event already handled by an inner element is left alone, so one wheel turn is not
            // acted on twice.
            if (e.Handled)
            {
                return;
            }
            //create the event that is meant to be raised
            var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = MouseWheelEvent,
                Source = sender
            };
            //case when the scroll bar is visible
            if (((ScrollViewer) sender).ComputedVerticalScrollBarVisibility ==
                Visibility.Visible)
            {
                //let the scroll viewer handle it
                ((Control) sender).RaiseEvent(eventArg);
                // Marking the original handled stops its normal routing, so the visible
                // ScrollViewer scrolls once. When the bar is hidden, the original stays unhandled
                // and a copy is raised on the parent so an outer scroller can use it.
                e.Handled = true;
                return;
            }
            //propagate outwards
            ((((Control) sender).Parent) as UIElement)?.RaiseEvent(eventArg);
        }

        #endregion
    }
}
