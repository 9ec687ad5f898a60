/*
 * Code-behind for a chart-and-grid view of analog current data. The chart's Y-axis labels use four
 * decimals in invariant culture. When a grid row edit ends, the row is committed and the grid
 * refreshed before the selected FocalAnalogDataRow goes to the view model's
 * DataGridFocusLostCommand. Each visibility change holds the UI thread for 500 ms.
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
    /// Interaction logic for InputSystemAnalogTransitionCurrent.xaml
    /// </summary>
    public partial class InputSystemAnalogTransitionCurrent : UserControl
    {
        public InputSystemAnalogTransitionCurrent()
        {
            InitializeComponent();

            // For example, 0.123456 is labelled "0.1235", with a dot as the decimal separator in
            // any locale.
            AxisY.LabelFormatter = val =>
                Math.Round(val, 4).ToString(CultureInfo.InvariantCulture);
        }

        private void UIElement_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Thread.Sleep(500);
        }

        private void DataGridPlotCurrent_OnRowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            // With no selected row nothing is committed and the command is never sent a null row.
            if (DataGridPlotCurrent.SelectedItem == null)
            {
                return;
            }

            // unsubscribe to prevent re-entrant behavior
            var dataGrid = (DataGrid)sender;
            // CommitEdit ends the row edit and raises RowEditEnding again, so the handler is
            // detached first to stop it calling itself.
            dataGrid.RowEditEnding -= DataGridPlotCurrent_OnRowEditEnding;

            dataGrid.CommitEdit();
            // Re-reads the bound items so the grid shows the committed values before the command
            // runs.
            dataGrid.Items.Refresh();

            // resubscribe
            dataGrid.RowEditEnding += DataGridPlotCurrent_OnRowEditEnding;

            ((InputSystemAnalogTransitionCurrentViewModel)DataContext).DataGridFocusLostCommand
                .Execute((FocalAnalogDataRow)DataGridPlotCurrent.SelectedItem);
        }
    }
}
