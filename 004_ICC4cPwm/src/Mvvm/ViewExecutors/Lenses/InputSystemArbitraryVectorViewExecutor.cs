/*
 * Reads and writes an arbitrary vector pattern for one input-system channel of a device
 * controller, keeps the state in Model and pushes it to the view through PropagateModelChange.
 * Reading fetches sampling frequency, unit and running state in parallel, then the values, and
 * turns them into chart points in milliseconds. Writing either sends VectorValues as they are (pro
 * mode) or expands the step table into one sample per time unit at a fixed 1000 Hz. Every device
 * call resolves the controller by WidgetId.ElectronicId and indexes the channel list with Channel,
 * so Channel must hold a valid index first. Step-table edits renumber rows from 0 and redraw the
 * step chart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GeneralLensesModule.Dtos;
using GeneralLensesModule.Mvvm.ViewExecutors;
using ICC_4c_Pwm.Holders;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC_4c_Pwm.Resources;
using ICC_4c_Pwm.Services;
using ICC4cPwmSdk.Device;
using ICC4cPwmSdk.Dtos;
using LiveCharts;
using LiveCharts.Defaults;
using OptoProductModuleApi.Dtos;
using Unity;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;

public class InputSystemArbitraryVectorViewExecutor :
    AbstractFocalSystemGridPlotViewExecutor<InputSystemArbitraryVectorModel, FocalWaveformDataRow>,
    IInputSystemArbitraryVectorViewExecutor
{
    /// <summary>
    /// Filled in by Unity property injection; only the class itself can read it.
    /// </summary>
    [Dependency]
    public IIcc4CPwmDeviceControllerHolder ControllerHolder { private get; set; }

    [Dependency]
    public IImportExportManager ImportExportManager { private get; set; }

    public override void ExecuteMenuItem(int actionItemId)
    {
        switch (actionItemId)
        {
            case EActionItemId.ReadValuesFromDevice:
                // The read is skipped when IsUnknownXpr is set, and the returned task is not
                // awaited, so the menu call returns before the device read ends.
                if (!Model.IsUnknownXpr)
                {
                    GetValuesFromDevice();
                }

                break;
        }
    }

    public override async Task GetValuesFromDevice()
    {
        var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
        var channel = controller.GetChannels(WidgetId.ProductProperties)[(int)Channel];

        // The three reads run at the same time on the thread pool, each writing a different Model
        // property, and WhenAll waits for all of them before the frequency is checked.
        await Task.WhenAll(new Task[]
                {
                    Task.Run(() => Model.SampleFrequency = controller.GetInputSignalVectorPatternSamplingFrequency(channel)),
                    Task.Run(() => Model.SelectedUnitOption = controller.GetInputSignalVectorPatternUnitType(channel)),
                    Task.Run(() => Model.IsRunning = controller.GetInputSignalVectorPatternRunning(new[] { channel }).First())
                }
            );

        // A frequency of 0 becomes 20000, which also keeps 1 / SampleFrequency below from
        // producing infinite x values.
        Model.SampleFrequency = Model.SampleFrequency == 0 ? 20000 : Model.SampleFrequency;
            
        // The progress indicator is shown before the value read, which runs separately after the
        // settings are known.
        Model.IsProgressVisible = true;
        PropagateModelChange(Model);

        await Task.Run(() =>
        {
            var values = controller.GetInputSignalVectorPatternValues(channel);
            Model.VectorValues = values;
            // X is the sample time in ms, index / frequency * 1000; at 20000 Hz, index 3 gives
            // 0.15 ms. In AMP mode y is value * 1000, so amps are plotted as milliamps.
            Model.VectorPoints = new ChartValues<ObservablePoint>(values.Select((value, index)
                => new ObservablePoint(index * (1 / Model.SampleFrequency) * 1000,
                    Model.SelectedUnitOption == EICC4cPwmUnitType.AMP ? value * 1000 : value)));

            // Progress is cleared and the change propagated from the worker thread, after the
            // points are built.
            Model.IsProgressVisible = false;
            PropagateModelChange(Model);
        });
    }

    public override void PostConstructor()
    {
        // PostConstructor replaces Model with a new instance, so earlier model state is not kept.
        base.Model = new InputSystemArbitraryVectorModel(false, 0, false);
    }

    public async Task SetToDevice(bool isProMode)
    {
        var controller = ControllerHolder.GetController(WidgetId.ElectronicId);

        var channel = controller.GetChannels(WidgetId.ProductProperties)[(int)Channel];

        Model.IsProgressVisible = true;
        PropagateModelChange(Model);

        // The pattern is stopped and the channel set to static DC at 0 before validation, so when
        // a range check fails and returns early the channel stays stopped in DC_STATIC.
        controller.SetInputSignalVectorPatternRunning(new[] { channel }, new[] { false });
        
        //Resetting to default value (just in case)
        controller.SetInputSignalStaticInputCurrent(channel, 0);
        controller.SetInputSignalStageSystem(channel, EInputSignalStageSystem.DC_STATIC);

        switch (isProMode)
        {
            case true:
                // In pro mode the vector values are in A and the current limits in mA, so the
                // values are compared in mA; Max and Min throw if VectorValues is empty.
                if (Model.SelectedUnitOption == EICC4cPwmUnitType.AMP && (Model.VectorValues.Max() * 1000 > Model.MaximumCurrent
                        || Model.VectorValues.Min() * 1000 < Model.MinimumCurrent)
                    || Model.SelectedUnitOption == EICC4cPwmUnitType.DIOP && (Model.VectorValues.Max() > Model.MaxDiopter
                        || Model.VectorValues.Min() < Model.MinDiopter))
                {
                    // Both range failures show one error, whose wording is chosen by unit, and
                    // send nothing to the device.
                    ShowNotification(Model.SelectedUnitOption == EICC4cPwmUnitType.AMP
                            ? string.Format(Localization.CurrentRangeExceededError, Model.MinimumCurrent, Model.MaximumCurrent)
                            : string.Format(Localization.DiopterRangeExceededError, Model.MinDiopter, Model.MaxDiopter),
                        ENotificationType.ERROR, 5000);

                    // Progress must be cleared here because the return skips the clear at the end
                    // of the method.
                    Model.IsProgressVisible = false;
                    PropagateModelChange(Model);

                    return;
                }

                // Order on the device: unit, pattern stage, frequency, values, then running state;
                // when not running, the channel goes back to static DC at 0.
                await Task.Run(() =>
                {
                    controller.SetInputSignalVectorPatternUnitType(channel, Model.SelectedUnitOption);
                    controller.SetInputSignalStageSystem(channel, EInputSignalStageSystem.DC_PATTERN);
                    controller.SetInputSignalVectorPatternSamplingFrequency(channel, Model.SampleFrequency);
                    controller.SetInputSignalVectorPatternValues(channel, Model.VectorValues);
                    controller.SetInputSignalVectorPatternRunning(new[] { channel }, new[] { Model.IsRunning });

                    if (!Model.IsRunning)
                    {
                        controller.SetInputSignalStaticInputCurrent(channel, 0);
                        controller.SetInputSignalStageSystem(channel, EInputSignalStageSystem.DC_STATIC);
                    }
                });

                break;
            // Simple mode builds the samples from StepPoints instead of using VectorValues.
            case false:
                // At this fixed rate each sample lasts 1 ms, so a step's Time counts samples.
                const int frequency = 1000;

                var vectorValues = new List<float>();

                // FocalPower is compared to the current limits without scaling, so AMP step values
                // are in milliamps; Max and Min throw if StepPoints is empty.
                if (Model.SelectedUnitOption == EICC4cPwmUnitType.AMP && (Model.StepPoints.Max(point => point.FocalPower) > Model.MaximumCurrent
                        || Model.StepPoints.Min(point => point.FocalPower) < Model.MinimumCurrent)
                    || Model.SelectedUnitOption == EICC4cPwmUnitType.DIOP && (Model.StepPoints.Max(point => point.FocalPower) > Model.MaxDiopter
                        || Model.StepPoints.Min(point => point.FocalPower) < Model.MinDiopter))
                {
                    ShowNotification(Model.SelectedUnitOption == EICC4cPwmUnitType.AMP
                            ? string.Format(Localization.CurrentRangeExceededError, Model.MinimumCurrent, Model.MaximumCurrent)
                            : string.Format(Localization.DiopterRangeExceededError, Model.MinDiopter, Model.MaxDiopter),
                        ENotificationType.ERROR, 5000);

                    Model.IsProgressVisible = false;
                    PropagateModelChange(Model);

                    return;
                }

                foreach (var point in Model.StepPoints)
                {
                    // Each step adds Time copies of its value, with milliamps turned into amps:
                    // FocalPower 250 and Time 3 in AMP mode add three samples of 0.25.
                    vectorValues.AddRange(Enumerable.Repeat(Model.SelectedUnitOption == EICC4cPwmUnitType.AMP ? point.FocalPower / 1000 : point.FocalPower, point.Time));
                }

                // More than 850 samples sends nothing and leaves VectorValues unchanged; at 1000
                // Hz the limit is 0.85 s of pattern.
                if (vectorValues.Count > 850)
                {
                    ShowNotification(Localization.RangeMustBeWithinFiveSeconds, ENotificationType.ERROR, 5000);
                }
                else
                {
                    // VectorValues is replaced only once the sample count is within the limit, so
                    // the model matches what is sent.
                    Model.VectorValues = vectorValues;

                    await Task.Run(() =>
                    {
                        controller.SetInputSignalVectorPatternUnitType(channel, Model.SelectedUnitOption);
                        controller.SetInputSignalStageSystem(channel, EInputSignalStageSystem.DC_PATTERN);
                        controller.SetInputSignalVectorPatternSamplingFrequency(channel, frequency);
                        controller.SetInputSignalVectorPatternValues(channel, vectorValues);
                        controller.SetInputSignalVectorPatternRunning(new[] { channel }, new[] { Model.IsRunning });

                        if (!Model.IsRunning)
                        {
                            controller.SetInputSignalStaticInputCurrent(channel, 0);
                            controller.SetInputSignalStageSystem(channel, EInputSignalStageSystem.DC_STATIC);
                        }
                    });
                }

                break;
        }

        // Reached by both branches, including the sample-limit error, so progress is always
        // cleared except on the early returns.
        Model.IsProgressVisible = false;
        PropagateModelChange(Model);
    }

    public void ToggleEditVisibility()
    {
        // Only flips the flag for the view; nothing is sent to the device.
        Model.IsEditValuesVisible = !Model.IsEditValuesVisible;

        PropagateModelChange(Model);
    }

    public async Task ChangeSampleFrequencyDevice(float value, bool isRealTime, bool isValid)
    {
        // Device writes happen only when the value is valid and real-time mode is on; otherwise
        // the call does nothing.
        if (!isValid || !isRealTime)
        {
            return;
        }

        var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
        var channel = controller.GetChannels(WidgetId.ProductProperties)[(int)Channel];

        // The three setters run at the same time, so the order in which the device receives them
        // is not fixed.
        await Task.WhenAll(new[]
        {
            Task.Run(() => controller.SetInputSignalVectorPatternSamplingFrequency(channel, value)),
            Task.Run(() => controller.SetInputSignalVectorPatternUnitType(channel, Model.SelectedUnitOption)),
            Task.Run(() => controller.SetInputSignalStageSystem(channel, EInputSignalStageSystem.DC_PATTERN))
        });
    }

    public void ChangeSampleFrequencyState(float value)
    {
        Model.SampleFrequency = value;
        // Rebuilds the chart from the current VectorValues with the same ms and mA scaling used
        // when reading from the device.
        Model.VectorPoints = new ChartValues<ObservablePoint>(Model.VectorValues.Select((vectorValue, index)
            => new ObservablePoint(index * (1 / Model.SampleFrequency) * 1000,
                Model.SelectedUnitOption == EICC4cPwmUnitType.AMP ? vectorValue * 1000 : vectorValue)));

        PropagateModelChange(Model);
    }

    public async Task ToggleRunning(bool isRunning)
    {
        // The model and view always follow the toggle; the device is only told in real-time mode.
        Model.IsRunning = isRunning;

        PropagateModelChange(Model);

        if (!Model.IsRealTime)
        {
            return;
        }

        var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
        var channel = controller.GetChannels(WidgetId.ProductProperties)[(int)Channel];

        await Task.Run(() =>
        {
            controller.SetInputSignalVectorPatternRunning(new[] { channel }, new[] { isRunning });
            controller.SetInputSignalVectorPatternUnitType(channel, Model.SelectedUnitOption);
            controller.SetInputSignalStageSystem(channel, EInputSignalStageSystem.DC_PATTERN);

            // Stopping also puts the channel back to static DC with 0 current, as SetToDevice
            // does.
            if (!isRunning)
            {
                controller.SetInputSignalStaticInputCurrent(channel, 0);
                controller.SetInputSignalStageSystem(channel, EInputSignalStageSystem.DC_STATIC);
            }
        });
    }

    public async Task<float> GetMinimalSampleFrequencyFromDevice()
    {
        var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
        var channel = controller.GetChannels(WidgetId.ProductProperties)[(int)Channel];

        // The device query runs on the thread pool so the caller is not blocked.
        return await Task.Run(() =>
            controller.GetInputSignalVectorPatternMinimumSamplingFrequency(channel));
    }

    public async Task<float> GetMaximalSampleFrequencyFromDevice()
    {
        var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
        var channel = controller.GetChannels(WidgetId.ProductProperties)[(int)Channel];

        return await Task.Run(() =>
            controller.GetInputSignalVectorPatternMaximumSamplingFrequency(channel));
    }

    /// <summary>
    /// No change is propagated here, so the view only sees the new limits on the next propagation.
    /// </summary>
    public void SetMinAndMaxCurrent(double minCurrent, double maxCurrent)
    {
        Model.MinimumCurrent = minCurrent;
        Model.MaximumCurrent = maxCurrent;
    }

    public void UnitChanged(EICC4cPwmUnitType selectedOption)
    {
        Model.SelectedUnitOption = selectedOption;
        PropagateModelChange(Model);
    }

    public void RealTimeChanged()
    {
        PropagateModelChange(Model);
    }

    /// <summary>
    /// Cast to int, this indexes the list from GetChannels in every device method.
    /// </summary>
    public EIcc4CInputSystemChannel Channel { get; set; }

    public void SetChannel(EIcc4CInputSystemChannel channel)
    {
        Channel = channel;
    }

    public void SetMinAndMaxFocalPower(double minDiopter, double maxDiopter)
    {
        Model.MinDiopter = minDiopter;
        Model.MaxDiopter = maxDiopter;
    }

    public void ImportValues()
    {
        var result = ImportExportManager.ImportVectorValues();
        // A null result is treated as a failed import and leaves VectorValues untouched.
        if (result != null)
        {
            Model.VectorValues = result.ToList();
            // Rebuilds the chart for the imported values at the current sample frequency.
            ChangeSampleFrequencyState(Model.SampleFrequency);
            ShowNotification(GeneralModuleUi.Resources.Localization.ImportSuccess, ENotificationType.SUCCESS, 5000);
        }
        else
        {
            ShowNotification(GeneralModuleUi.Resources.Localization.ImportFailed, ENotificationType.ERROR, 5000);
        }
    }

    public void ExportValues()
    {
        // Exports the current VectorValues under the name "ExportedVector"; the returned bool
        // picks the notification.
        if(ImportExportManager.ExportVectorValues(Model.VectorValues, "ExportedVector"))
        {
            ShowNotification(GeneralModuleUi.Resources.Localization.ExportSuccess, ENotificationType.SUCCESS, 5000);
        }
        else
        {
            ShowNotification(GeneralModuleUi.Resources.Localization.ExportFailed, ENotificationType.ERROR, 5000);
        }
    }

    public override void InsertRow(FocalWaveformDataRow selectedRow)
    {
        // The table holds at most 100 rows; further inserts are ignored without a message.
        if (Model.StepPoints.Count == 100)
        {
            return;
        }

        if (selectedRow == null)
        {
            // With no selection a zero row is appended, indexed one past the last row, or 0 when
            // the table is empty.
            Model.StepPoints.Add(Model.StepPoints.Count != 0
                ? new FocalWaveformDataRow(Model.StepPoints.Last().Index + 1, 0, 0)
                : new FocalWaveformDataRow(0, 0, 0));
        }
        else
        {
            // Inserts after the first row equal to the selection; if none matches, FirstOrDefault
            // gives null, IndexOf gives -1, and the row goes to position 0.
            Model.StepPoints.Insert(Model.StepPoints.IndexOf(Model.StepPoints.FirstOrDefault(row => row.Equals(selectedRow))) + 1,
                new FocalWaveformDataRow(selectedRow.Index, 0, 0));

            // Renumbers every row by position: rows 0,1,2 with row 1 selected become 0,1,new,2 and
            // then 0,1,2,3.
            Model.StepPoints =
                new System.Collections.ObjectModel.ObservableCollection<FocalWaveformDataRow>(
                    Model.StepPoints.Select((point, index) => new FocalWaveformDataRow(index, point.FocalPower, point.Time)));
        }

        UpdatePlot();
    }

    public override void DeleteRows(List<FocalWaveformDataRow> deleteRowsList)
    {
        // Keeps only rows equal to none of the rows to delete, then renumbers the rest from 0.
        var newStepPoints = Model.StepPoints.Where(p => deleteRowsList.All(p2 => !p2.Equals(p)));
        
        Model.StepPoints =
            new System.Collections.ObjectModel.ObservableCollection<FocalWaveformDataRow>(
             newStepPoints.Select((point, index) => new FocalWaveformDataRow(index, point.FocalPower, point.Time)));

        UpdatePlot();
    }

    public override void UpdateStepPoints(System.Collections.ObjectModel.ObservableCollection<FocalWaveformDataRow> newRenderedStepPoints)
    {
        // Each row is swapped for the rendered row with the same Index or kept as is;
        // SingleOrDefault throws if two rendered rows share an Index.
        Model.StepPoints = new System.Collections.ObjectModel.ObservableCollection<FocalWaveformDataRow>(Model.StepPoints.Select(
            point => newRenderedStepPoints.SingleOrDefault(p => p.Index == point.Index) ?? point));
        
        UpdatePlot();
    }
    
    protected override void UpdatePlotPoints()
    {
        // Each step is plotted at its start time, and the lambda adds up time as it goes; ToList
        // runs it once, in order.
        double time = 0;
        Model.StepPointsChart =
            new ChartValues<ObservablePoint>(Model.StepPoints.Select(focalWaveformDto =>
            {
                var result = new ObservablePoint(time, focalWaveformDto.FocalPower);
                time += focalWaveformDto.Time;

                return result;
            }).ToList());
        var lastStepPoint = Model.StepPoints.LastOrDefault();
        if (lastStepPoint != null)
        {
            // A closing point at the total time gives the last step its width: steps (power 5,
            // time 2) and (7, 3) plot (0,5), (2,7), then (5,7).
            Model.StepPointsChart.Add(new ObservablePoint(time, lastStepPoint.FocalPower));
        }
    }
}
