/*
 * Edits the analog input transition of one input-system channel, either as a plain linear ramp
 * from RangeMin at 0 V to RangeMax at 10 V or as a table of voltage/focal-power step points. Grid
 * edits rewrite Model.StepPoints and renumber the rows from 0. They then rebuild
 * Model.StepPointsChart and publish the model through PropagateModelChange. Writes to the device
 * resolve a controller from the holder by WidgetId and index its channel list with Channel.
 * Subclasses supply the notification text and the per-point values sent to the device.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GeneralLensesModule.Dtos;
using GeneralLensesModule.Mvvm.ViewExecutors;
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC_4c_Pwm.Utils;
using ICC4cPwmSdk.Device;
using ICC4cPwmSdk.Dtos;
using LiveCharts;
using LiveCharts.Defaults;
using GeneralModuleCore.Dtos;
using GeneralModuleUi.Resources;
using OptoProductModuleApi.Dtos;
using Unity;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    public abstract class
        AbstractInputSystemAnalogTransitionViewExecutor<TModel> : AbstractFocalSystemGridPlotViewExecutor<TModel, FocalAnalogDataRow>
        where TModel : AbstractInputSystemAnalogTransitionModel
    {
        /// <summary>
        /// Cast to int to pick the entry from the controller's channel list, so the enum order must
        /// match that list.
        /// </summary>
        public EIcc4CInputSystemChannel Channel { get; set; }

        /// <summary>
        /// Injected by Unity; only the setter is public.
        /// </summary>
        [Dependency] public IIcc4CPwmDeviceControllerHolder ControllerHolder { protected get; set; }

        /// <summary>
        /// Prefix of the error shown when a point's focal power lies outside MinValue..MaxValue.
        /// </summary>
        public abstract string NotificationText { get; }

        /// <summary>
        /// Only ReadValuesFromDevice is handled; any other id does nothing.
        /// </summary>
        public override void ExecuteMenuItem(int actionItemId)
        {
            switch (actionItemId)
            {
                case EActionItemId.ReadValuesFromDevice:
                    GetValuesFromDevice();
                    break;
            }
        }

        public void ChangeRangeMaxInState(float rangeMaxValue)
        {
            Model.RangeMax = rangeMaxValue;
            // The chart becomes the two-point ramp even when the analog transition table is
            // active.
            Model.StepPointsChart = GetLinearTransitionPoints();
            PropagateModelChange(Model);
        }

        public void ChangeRangeMinInState(float rangeMinValue)
        {
            Model.RangeMin = rangeMinValue;
            Model.StepPointsChart = GetLinearTransitionPoints();
            PropagateModelChange(Model);
        }

        /// <summary>
        /// The x axis is voltage (0–10 V) and the y axis is the range value; for example, RangeMin
        /// 2 and RangeMax 8 give the points (0, 2) and (10, 8).
        /// </summary>
        protected ChartValues<ObservablePoint> GetLinearTransitionPoints()
        {
            var chartValues = new ChartValues<ObservablePoint>();
            chartValues.Add(new ObservablePoint(
                0d,
                Model.RangeMin));
            chartValues.Add(new ObservablePoint(
                10d,
                Model.RangeMax));
            return chartValues;
        }

        public void IsAnalogTransitionChanged(bool value)
        {
            Model.IsAnalogTransition = value;
            // Turning the transition off falls back to the ramp; turning it on draws the step
            // points.
            if (!value)
            {
                Model.StepPointsChart = GetLinearTransitionPoints();
            }
            else
            {
                UpdatePlotPoints();
            }

            PropagateModelChange(Model);
        }

        public override void InsertRow(FocalAnalogDataRow selectedRow)
        {
            // The table holds at most 10 rows; an insert at that size is silently ignored.
            if (Model.StepPoints.Count == 10)
            {
                return;
            }

            if (selectedRow == null)
            {
                // With no selection the new row goes at the end, with an Index one past the last
                // row, or 0 for an empty table.
                Model.StepPoints.Add(Model.StepPoints.Count == 0
                    ? new FocalAnalogDataRow(0, 0, 0)
                    : new FocalAnalogDataRow(Model.StepPoints.Last().Index + 1, 0, 0));
            }
            else
            {
                // If no row equals selectedRow, IndexOf returns -1 and the new row lands at
                // position 0. For example, selecting the row with Index 1 out of 0,1,2 inserts at
                // position 2, and the renumbering below turns the indices into 0,1,2,3.
                var insertIndex = Model.StepPoints.IndexOf(Model.StepPoints.FirstOrDefault(row => row.Equals(selectedRow))) + 1;
                Model.StepPoints.Insert(insertIndex, new FocalAnalogDataRow(selectedRow.Index, 0, 0));
                Model.StepPoints = new ObservableCollection<FocalAnalogDataRow>(Model.StepPoints
                    .Select((point, index) => new FocalAnalogDataRow(index, point.FocalPower, point.Voltage)));
            }

            UpdateRenderedPlotPoints();
            PropagateModelChange(Model);
        }

        public override void DeleteRows(List<FocalAnalogDataRow> deleteRowsList)
        {
            // A row is kept unless it Equals some entry of deleteRowsList; an empty list keeps
            // every row.
            var filteredList = Model.StepPoints
                .Where(p => deleteRowsList.All(p2 => !p2.Equals(p)));

            // Survivors are renumbered from 0 so indices stay contiguous.
            Model.StepPoints = new ObservableCollection<FocalAnalogDataRow>(filteredList
                .Select((point, index) => new FocalAnalogDataRow(index, point.FocalPower, point.Voltage)));

            UpdatePlot();
        }

        protected async Task
            ChangeSpecificValueInDeviceAsync(bool isValid, Action<IIcc4CPwmDeviceController, EChannel> setAction,
                bool omitRealTime = false)
        {
            // With omitRealTime set, both the validity check and the real-time check are skipped
            // and the write always happens.
            if (!omitRealTime)
            {
                if (!isValid || !Model.IsRealTime)
                {
                    return;
                }
            }

            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            var channel = controller.GetChannels(WidgetId.ProductProperties)[(int) Channel];
            // The two tasks are awaited in turn, so the caller's setting is written before the
            // input stage is switched to voltage.
            await Task.Factory.StartNew(() =>
            {
                setAction(controller, channel);
            }, TaskCreationOptions.AttachedToParent);
            await Task.Factory.StartNew(() =>
            {
                controller.SetInputSignalStageSystem(channel, EInputSignalStageSystem.Voltage);
            }, TaskCreationOptions.AttachedToParent);
        }

        public void SetChannel(EIcc4CInputSystemChannel channel)
        {
            Channel = channel;
        }

        protected async Task SetNonLinearTransition(EICC4cPwmUnitType unitType)
        {
            // The row count is checked before the values; ArePointsValuesValid shows its own
            // notification, and nothing is sent if any check fails.
            if (IsNumberOfPointsValid())
            {
                if (!ArePointsValuesValid())
                {
                    return;
                }

                await SetAnalogTransitionPoints(unitType);
            }
            else
            {
                // The message ends with the allowed count range, with the minimum from the module
                // limits and the maximum of 10.
                ShowNotification(
                    Localization.NumberOfPointsOutOfRange +
                    $" ({Icc4cPwmModuleConstants.Limits.MinimumNumberOfAnalogPoints},{10})",
                    ENotificationType.Error, 5000);
            }
        }

        private async Task SetAnalogTransitionPoints(EICC4cPwmUnitType unitType)
        {
            // Progress and the busy flag are published before the background work starts, so the
            // view can show it.
            Model.ProgressValue = 0;
            Model.SettingPointsInProgress = true;
            PropagateModelChange(Model);

            // Device calls run on the thread pool in a fixed order: voltage input stage, unit
            // type, extrapolation mode, voltage points, then value points. The voltages are taken
            // in the current row order.
            await Task.Run(() =>
            {
                var voltageValues = Model.StepPoints.Select(point => point.Voltage).ToArray();
                var pointValues = GetValues();
                var extrapolationType = Model.IsLinearExtrapolation ? EExtrapolationType.Linear : EExtrapolationType.Constant;

                var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
                var channel = controller.GetChannels(WidgetId.ProductProperties)[(int) Channel];

                controller.SetInputSignalStageSystem(channel, EInputSignalStageSystem.Voltage);
                controller.SetAnalogInputType(channel, unitType);
                controller.SetAnalogInputExtrapolation(channel, extrapolationType);
                controller.SetAnalogInputVoltagePoints(channel, voltageValues);
                controller.SetAnalogInputValuePoints(channel, pointValues);

                // Progress goes from 0 straight to 100 once every controller call has returned.
                Model.ProgressValue += 100;

                Model.SettingPointsInProgress = false;
                PropagateModelChange(Model);
            });
        }

        private bool IsNumberOfPointsValid()
        {
            // Both bounds are inclusive.
            return Model.StepPoints.Count >= Icc4cPwmModuleConstants.Limits.MinimumNumberOfAnalogPoints &&
                   Model.StepPoints.Count <= 10;
        }

        private bool ArePointsValuesValid()
        {
            // Stops at the first bad row and checks focal power before voltage, so only one
            // notification is shown.
            foreach (var point in Model.StepPoints)
            {
                if (point.FocalPower < Model.MinValue || point.FocalPower > Model.MaxValue)
                {
                    ShowNotification(NotificationText +
                                     $" ({point.Index}, {Model.MinValue} - {Model.MaxValue})",
                        ENotificationType.Error, 5000);
                    return false;
                }

                // Voltage must lie within 0–10 V, the same span as the chart's x axis.
                if (point.Voltage < 0f ||
                    point.Voltage > 10f)
                {
                    ShowNotification(Localization.VoltageRangeNotification +
                                     $" ({point.Index}, {0f} - {10f})",
                        ENotificationType.Error, 5000);
                    return false;
                }
            }

            return true;
        }

        public void LinearExtrapolationChanged(bool value)
        {
            Model.IsLinearExtrapolation = value;
            // The chart is redrawn from the step points whatever the IsAnalogTransition setting
            // is.
            UpdatePlotPoints();
            PropagateModelChange(Model);
        }

        public override void UpdateStepPoints(ObservableCollection<FocalAnalogDataRow> newRenderedStepPoints)
        {
            // Each row is replaced by the edited row with the same Index, clamped to the focal and
            // 0–10 V ranges; rows with no match stay as they are. SingleOrDefault throws if
            // newRenderedStepPoints holds two rows with one Index.
            Model.StepPoints = new ObservableCollection<FocalAnalogDataRow>(Model.StepPoints
                .Select(point =>
                {
                    var newPoint =
                        newRenderedStepPoints.SingleOrDefault(p => p.Index == point.Index);
                    return newPoint == null
                        ? point
                        : new FocalAnalogDataRow(newPoint.Index,
                            newPoint.FocalPower.Clamp((float) Model.MinValue, (float) Model.MaxValue),
                            newPoint.Voltage.Clamp(0f,
                                10f));
                })
                .OrderBy(point => point.Voltage)
                .Select((point, index) => new FocalAnalogDataRow(index, point.FocalPower,
                    point.Voltage))); //ordering and re-indexing
            UpdatePlot();
        }


        protected override void UpdatePlotPoints()
        {
            // One chart point per row, with voltage on x and focal power on y, in row order.
            Model.StepPointsChart = new ChartValues<ObservablePoint>(Model.StepPoints.Select(point =>
                new ObservablePoint(point.Voltage, point.FocalPower)));
            // Edge points are added only once the table has the minimum number of rows.
            if (Model.StepPoints.Count >= Icc4cPwmModuleConstants.Limits.MinimumNumberOfAnalogPoints)
            {
                if (Model.IsLinearExtrapolation)
                {
                    UpdatePlotPointsWithLinearExtrapolation();
                }
                else
                {
                    // Constant extrapolation draws flat segments from the first row's value at 0 V
                    // and the last row's value at 10 V. An edge that already has a point within
                    // 0.0001 V is left alone.
                    if (!Model.StepPointsChart.Any(point => Math.Abs(point.X - 0d) < 0.0001))
                    {
                        Model.StepPointsChart.Insert(0, new ObservablePoint(0d, Model.StepPoints.First().FocalPower));
                    }
                    if (!Model.StepPointsChart.Any(point => Math.Abs(point.X - 10d) < 0.0001))
                    {
                        Model.StepPointsChart.Add(new ObservablePoint(10d, Model.StepPoints.Last().FocalPower));
                    }
                }
            }
        }

        private void UpdatePlotPointsWithLinearExtrapolation()
        {
            // Each edge is extended separately and only when it has no point yet.
            if (!Model.StepPointsChart.Any(point =>
                Math.Abs(point.X - 0d) < 0.0001))
            {
                AddInterpolatedPointOnLeft();
            }
            if (!Model.StepPointsChart.Any(point =>
                Math.Abs(point.X - 10d) < 0.0001))
            {
                AddInterpolatedPointOnRight();
            }
        }

        private void AddInterpolatedPointOnRight()
        {
            // Projects the line through the last two rows out to 10 V. For example, rows (6 V, 3)
            // and (8 V, 4) give 5, which is added if it lies within MinValue..MaxValue.
            var interpolationResult = GetLinearExtrapolation(10d,
                Model.StepPoints[Model.StepPoints.Count - 2].Voltage, Model.StepPoints.Last().Voltage,
                Model.StepPoints[Model.StepPoints.Count - 2].FocalPower, Model.StepPoints.Last().FocalPower);
            if (interpolationResult >= Model.MinValue && interpolationResult <= Model.MaxValue)
            {
                Model.StepPointsChart.Add(new ObservablePoint(10d,
                    interpolationResult));
            }
            else
            {
                // If the result is out of range, it is clamped, and the voltage where the line
                // meets that limit is found by swapping the x and y arguments. With MaxValue 4.5,
                // the example gives (9, 4.5) and then (10, 4.5): the line rises to the limit and
                // then stays flat.
                var normalizedInterpolationResult =
                    Math.Min(Math.Max(interpolationResult, Model.MinValue), Model.MaxValue);
                var voltageInRange = GetLinearExtrapolation(normalizedInterpolationResult,
                    Model.StepPoints[Model.StepPoints.Count - 2].FocalPower, Model.StepPoints.Last().FocalPower,
                    Model.StepPoints[Model.StepPoints.Count - 2].Voltage, Model.StepPoints.Last().Voltage);
                Model.StepPointsChart.Add(new ObservablePoint(voltageInRange, normalizedInterpolationResult));
                Model.StepPointsChart.Add(new ObservablePoint(10d,
                    normalizedInterpolationResult));
            }
        }

        private void AddInterpolatedPointOnLeft()
        {
            // Mirror of the right side, using the first two rows and extending them toward 0 V.
            var interpolationResult = GetLinearExtrapolation(0d,
                Model.StepPoints[0].Voltage, Model.StepPoints[1].Voltage, Model.StepPoints[0].FocalPower,
                Model.StepPoints[1].FocalPower);
            if (interpolationResult >= Model.MinValue && interpolationResult <= Model.MaxValue)
            {
                Model.StepPointsChart.Insert(0,
                    new ObservablePoint(0d, interpolationResult));
            }
            else
            {
                var normalizedInterpolationResult =
                    Math.Min(Math.Max(interpolationResult, Model.MinValue), Model.MaxValue);
                var voltageInRange = GetLinearExtrapolation(normalizedInterpolationResult,
                    Model.StepPoints[0].FocalPower, Model.StepPoints[1].FocalPower, Model.StepPoints[0].Voltage,
                    Model.StepPoints[1].Voltage);
                Model.StepPointsChart.Insert(0, new ObservablePoint(voltageInRange, normalizedInterpolationResult));
                // Inserted at index 0 after the crossing point, so the 0 V point comes first and
                // the chart stays ordered by voltage.
                Model.StepPointsChart.Insert(0,
                    new ObservablePoint(0d, normalizedInterpolationResult));
            }
        }

        /// <summary>
        /// Supplies the array sent by SetAnalogInputValuePoints next to the voltage array taken
        /// from the step points.
        /// </summary>
        protected abstract float[] GetValues();
    }
}
