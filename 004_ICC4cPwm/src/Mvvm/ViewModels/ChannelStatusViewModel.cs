/*
 * Draws per-channel current and voltage as two column series over four channel labels.
 * OnViewExecutorChange syncs the two check flags from the model and then rebuilds each series from
 * the model's arrays, leaving a series empty while its flag is off. Each flag change is also
 * forwarded to the executor, whether it comes from the user or from the model. Updating starts
 * after registration, stops on close and restarts on reopen.
 */
using System;
using System.Collections.ObjectModel;
using LiveCharts;
using LiveCharts.Definitions.Charts;
using LiveCharts.Wpf;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Mvvm.ViewExecutors;
using ICC_4c_Pwm.Resources;

namespace ICC_4c_Pwm.Mvvm.ViewModels
{
    public class ChannelStatusViewModel : AbstractWidgetViewModel<IChannelStatusViewExecutor, ChannelStatusModel, ChannelStatusViewModel>
    {
        private SeriesCollection _statusSeries;
        public ObservableCollection<string> Labels;
        private bool _isCurrentChecked;
        private bool _isVoltageChecked;

        /// <summary>
        /// Axis formatter using "N", which groups digits and keeps the culture's default decimals;
        /// under en-US, 1234.5 shows as "1,234.50".
        /// </summary>
        public Func<double, string> Formatter
        {
            get { return value => value.ToString("N"); }
        }

        public SeriesCollection StatusSeries
        {
            get { return _statusSeries; }
            set { SetProperty(ref _statusSeries, value); }
        }

        public bool IsCurrentChecked
        {
            get => _isCurrentChecked;
            set
            {
                // Only a real change is forwarded, and this includes changes made in
                // OnViewExecutorChange, which send the model's flag back to the executor.
                if (SetProperty(ref _isCurrentChecked, value))
                {
                    ViewExecutorModule.SetIsCurrentChecked(value);
                }
            }
        }

        public bool IsVoltageChecked
        {
            get => _isVoltageChecked;
            set
            {
                if (SetProperty(ref _isVoltageChecked, value))
                {
                    ViewExecutorModule.SetIsVoltageChecked(value);
                }
            }
        }

        public override void OnViewExecutorChange(ChannelStatusModel model)
        {
            if (model == null)
                return;

            if (IsCurrentChecked != model.IsCurrentChecked)
                IsCurrentChecked = model.IsCurrentChecked;
            if (IsVoltageChecked != model.IsVoltageChecked)
                IsVoltageChecked = model.IsVoltageChecked;

            // Both arrays must be present, or the bars keep their previous values. An unchecked
            // series is cleared but not refilled, so only its columns disappear.
            if (model.Currents != null && model.Voltages != null)
            {
                StatusSeries[0].Values.Clear();
                if (IsCurrentChecked)
                    ((ChartValues<float>)StatusSeries[0].Values).AddRange(model.Currents);
                StatusSeries[1].Values.Clear();
                if (IsVoltageChecked)
                    ((ChartValues<float>)StatusSeries[1].Values).AddRange(model.Voltages);
            }
        }

        public override void PostRegistration()
        {
            ViewExecutorModule.StartUpdatingModel();
        }

        public override void PostCloseWidget()
        {
            ViewExecutorModule.StopUpdatingModel();
        }

        public override void PostReopenWidget()
        {
            ViewExecutorModule.RestartUpdatingModel();
        }

        public ChannelStatusViewModel()
        {
            // Series order fixes the indices used in OnViewExecutorChange: 0 for current, 1 for
            // voltage.
            StatusSeries = new SeriesCollection
            {
                new ColumnSeries()
                {
                    Title = Localization.CurrentWithUnit,
                    Values = new ChartValues<float>()
                },

                new ColumnSeries()
                {
                    Title = Localization.VoltageWithUnit,
                    Values = new ChartValues<float>()
                },
            };
            // One label per channel, in the same order as the per-channel values in the model
            // arrays.
            Labels = new ObservableCollection<string>() { "Channel 0", "Channel 1", "Channel 2", "Channel 3" };
        }
    }
}
