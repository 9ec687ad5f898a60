using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Threading;
using LiveCharts;
using ICC_4c_Pwm.Mvvm.ViewModels.Lenses;
using GeneralLensesModule.Dtos;

namespace ICC_4c_Pwm.Mvvm.Views.Lenses
{
    /// <summary>
    /// Interaction logic for InputSystemArbitraryVectorView.xaml
    /// </summary>
    public partial class InputSystemArbitraryVectorView : UserControl
    {
        public InputSystemArbitraryVectorView()
        {
            InitializeComponent();

            // AxisX and Axisx, like AxisY and Axisy, are separate named elements, so all four need
            // the formatter; for example, 2.71828 shows as "2.7183".
            AxisY.LabelFormatter = val => 
                Math.Round(val, 4).ToString(CultureInfo.InvariantCulture);

            AxisX.LabelFormatter = val =>
                Math.Round(val, 4).ToString(CultureInfo.InvariantCulture);

            Axisx.LabelFormatter = val =>
                Math.Round(val, 4).ToString(CultureInfo.InvariantCulture);

            Axisy.LabelFormatter = val =>
                Math.Round(val, 4).ToString(CultureInfo.InvariantCulture);           
        }

        /// <summary>
        /// Sleeps on the dispatcher thread whenever IsVisible flips either way, freezing the UI for
        /// 500 ms.
        /// </summary>
        private void UIElement_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Thread.Sleep(500);
        }

        /// <summary>
        /// Handles DataGridPlot; the command gets the selected row, or nothing when no row is
        /// selected.
        /// </summary>
        private void DataGridPlot_OnRowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (DataGridPlot.SelectedItem == null)
            {
                return;
            }

            // unsubscribe to prevent re-entrant behavior
            var dataGrid = (DataGrid)sender;
            // CommitEdit below raises RowEditEnding, so the handler comes off to avoid a recursive
            // call.
            dataGrid.RowEditEnding -= DataGridPlot_OnRowEditEnding;

            dataGrid.CommitEdit();
            dataGrid.Items.Refresh();

            // resubscribe
            dataGrid.RowEditEnding += DataGridPlot_OnRowEditEnding;

            ((InputSystemArbitraryVectorViewModel)DataContext).DataGridFocusLostCommand
                .Execute((FocalWaveformDataRow)DataGridPlot.SelectedItem);
        }

        /// <summary>
        /// Does the same as the DataGridPlot handler, but for DataGridPlotFocalPower, sending that
        /// grid's selected row to the same command.
        /// </summary>
        private void DataGridPlotFocalPower_OnRowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (DataGridPlotFocalPower.SelectedItem == null)
            {
                return;
            }

            // unsubscribe to prevent re-entrant behavior
            var dataGrid = (DataGrid)sender;
            // Same detach-before-commit order as above; resubscribing after Refresh keeps later
            // edits handled.
            dataGrid.RowEditEnding -= DataGridPlotFocalPower_OnRowEditEnding;

            dataGrid.CommitEdit();
            dataGrid.Items.Refresh();

            // resubscribe
            dataGrid.RowEditEnding += DataGridPlotFocalPower_OnRowEditEnding;

            ((InputSystemArbitraryVectorViewModel)DataContext).DataGridFocusLostCommand
                .Execute((FocalWaveformDataRow)DataGridPlotFocalPower.SelectedItem);
        }
    }
}
