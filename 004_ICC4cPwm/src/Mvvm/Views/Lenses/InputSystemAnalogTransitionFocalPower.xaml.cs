/*
 * Code-behind for a view that pairs a chart with a grid of focal-power data. Y-axis labels are
 * rounded to four decimals in invariant culture. Ending a row edit commits it, refreshes the grid
 * and then passes the selected FocalAnalogDataRow to the view model's DataGridFocusLostCommand.
 * Every visibility change pauses the UI thread for half a second.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LiveCharts;
using System.Globalization;
using System.Threading;
using ICC_4c_Pwm.Mvvm.ViewModels.Lenses;
using GeneralLensesModule.Dtos;

namespace ICC_4c_Pwm.Mvvm.Views.Lenses
{
    /// <summary>
    /// Interaction logic for InputSystemAnalogTransitionFocalPower.xaml
    /// </summary>
    public partial class InputSystemAnalogTransitionFocalPower : UserControl
    {
        public InputSystemAnalogTransitionFocalPower()
        {
            InitializeComponent();

            // 1.000049 is labelled "1", because trailing zeros are dropped after rounding.
            AxisY.LabelFormatter = val =>
                Math.Round(val, 4).ToString(CultureInfo.InvariantCulture);
        }

        private void UIElement_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Thread.Sleep(500);
        }

        private void DataGridPlotFocalPower_OnRowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (DataGridPlotFocalPower.SelectedItem == null)
            {
                // Leaves the edit alone and skips the command when no row is selected.
                return;
            }

            // unsubscribe to prevent re-entrant behavior
            var dataGrid = (DataGrid)sender;
            // Detaching matters because CommitEdit raises this same event, and the handler would
            // otherwise run inside itself.
            dataGrid.RowEditEnding -= DataGridPlotFocalPower_OnRowEditEnding;

            dataGrid.CommitEdit();
            // Rebuilds the grid's view of its items so they show the committed edit.
            dataGrid.Items.Refresh();

            // resubscribe
            dataGrid.RowEditEnding += DataGridPlotFocalPower_OnRowEditEnding;

            ((InputSystemAnalogTransitionFocalPowerViewModel)DataContext).DataGridFocusLostCommand
                .Execute((FocalAnalogDataRow)DataGridPlotFocalPower.SelectedItem);
        }
    }
}
