/*
 * Keeps one channel's signal-generator settings in sync between a PWM controller, an editable
 * model and a preview chart. ReadValuesFromDevice fetches the device parameters on a worker thread
 * and turns offset and amplitude into lower and upper limits. ChangeValueInState applies UI edits
 * to the model. ChangeValueInDeviceAsync and SetValuesToDevice convert the model back to amplitude
 * and offset and write it to the device, then switch the channel's input stage to the signal
 * generator. Every model change goes through UpdatePlot, which picks a point generator by shape,
 * and is then propagated to the view. The controller and channel are looked up from
 * ControllersHolder, WidgetId and Channel on each call, so all three must be set before any device
 * method runs.
 */
namespace ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses
{
    using System.Collections.Generic;
    using System.Threading.Tasks;


    using ICC_4c_Pwm.Holders;
    using ICC_4c_Pwm.Mvvm.Models.Lenses;
    using ICC_4c_Pwm.Mvvm.ViewModels.Lenses;
    using ICC4cPwmSdk.Device;
    using ICC4cPwmSdk.Dtos;

    using LiveCharts;
    using LiveCharts.Defaults;

    using InvalidOperationException = System.InvalidOperationException;
    using Math = System.Math;

    /// <summary>
    /// Executor for ViewModel of signal generator on input definition of driver.
    /// </summary>
    public class InputSystemSignalGeneratorViewExecutor : AbstractChannelDependentWidgetViewExecutor<InputSystemSignalGeneratorModel>, IInputSystemSignalGeneratorViewExecutor
    {
        #region Properties

        /// <summary>
        /// Gets or sets reference to container of ICC 4c Pwm controllers binded to their electronic ids.
        /// </summary>
        /// <value>
        /// Reference to container of ICC 4c Pwm controllers binded to their electronic ids.
        /// </value>
        [Unity.Dependency]
        public IIcc4CPwmDeviceControllerHolder ControllersHolder { private get; set; }

        #endregion

        #region Public Methods and Operators

        /// <inheritdoc />
        public override void PostConstructor()
        {
            // The model starts with zero frequency, so UpdatePlot draws nothing until a read or an
            // edit sets a non-zero frequency.
            this.Model = new InputSystemSignalGeneratorModel(false, false, default(float), default(float), default(float), default(float), default(EICC4cPwmUnitType), default(ESignalGeneratorShape), default(float), default(int), true);
        }

        /// <inheritdoc />
        public override void ExecuteMenuItem(int actionItemId)
        {
            // The read action is skipped while the connected device is flagged as unknown.
            if (actionItemId == EActionItemId.ReadValuesFromDevice && !this.Model.IsUnknownXpr)
            {
                // The returned task is not awaited, so this handler returns before the read and
                // the model update have finished.
                this.ReadValuesFromDevice();
            }
        }

        /// <summary>
        /// Method reads all current values in device and propagates them to the holding model.
        /// </summary>
        public async Task ReadValuesFromDevice()
        {
            // The controller is found by the widget's electronic id. The channel is taken from the
            // list for the widget's product properties, using Channel as the index.
            var controller = this.ControllersHolder.GetController(this.WidgetId.ElectronicId);
            var channel = controller.GetChannels(this.WidgetId.ProductProperties)[(int)this.Channel];
            // The blocking SDK read runs on the thread pool. The code after the await then fills
            // the model from the returned parameters.
            var tmpModel = await Task.Run(
                               () =>
                                   {
                                       return controller.GetSignalGeneratorParameters(channel);
                                   });

            var tmpShape = tmpModel.Shape;
            var tmpFrequency = tmpModel.Frequency;
            var tmpPhaseDelay = tmpModel.PhaseDelay;
            var tmpUnitType = tmpModel.UnitType;
            var tmpIsRunning = tmpModel.WaveformRun;
            // The device reports duty cycle as a fraction and the model holds a percent, so 0.25
            // becomes 25.
            var tmpDutyCycle = tmpModel.DutyCycle * 100;
            // The device stores a centre and half-span, and the model stores the two limits. For
            // example, offset 0.1 and amplitude 0.05 give an upper limit of 0.15 and a lower limit
            // of 0.05.
            var tmpUpperLimit = tmpModel.Offset + tmpModel.Amplitude;
            var tmpLowerLimit = tmpModel.Offset - tmpModel.Amplitude;

            // For the COnverter unit both limits are multiplied by 1000, so 0.15 becomes 150. The
            // device-write methods divide by 1000 again before sending.
            tmpUpperLimit = tmpUnitType == EICC4cPwmUnitType.COnverter ? tmpUpperLimit * 1000 : tmpUpperLimit;
            tmpLowerLimit = tmpUnitType == EICC4cPwmUnitType.COnverter ? tmpLowerLimit * 1000 : tmpLowerLimit;
            this.Model.UpperLimit = tmpUpperLimit;
            this.Model.IsRunning = tmpIsRunning;
            this.Model.LowerLimit = tmpLowerLimit;
            this.Model.Shape = tmpShape;
            this.Model.Frequency = tmpFrequency;
            this.Model.PhaseDelay = tmpPhaseDelay;
            this.Model.SelectedUnitOption = tmpUnitType;
            this.Model.DutyCycle = tmpDutyCycle;
            // The sign of the device's stair count encodes the direction. A count of -5 gives
            // StairsNumber 5 and StairDirection false, and 0 counts as upward.
            this.Model.StairsNumber = Math.Abs(tmpModel.StairsNubmer);
            this.Model.StairDirection = tmpModel.StairsNubmer >= 0;
            // The chart is rebuilt before propagating, so the view receives the new points
            // together with the new values.
            this.UpdatePlot();
            this.PropagateModelChange(this.Model);
        }

        /// <inheritdoc />
        public void ChangeValueInState(EInputSignalSignalGeneratorParameters eInputSignalSignalGeneratorParameters, object value)
        {
            // Each value must arrive boxed as the exact type it is cast to: float for the numeric
            // cases and ESignalGeneratorShape for Shape. An unlisted parameter changes nothing,
            // but the chart is still redrawn and the model still propagated.
            switch (eInputSignalSignalGeneratorParameters)
            {
                case EInputSignalSignalGeneratorParameters.LowerLimit:
                    this.Model.LowerLimit = (float)value;
                    break;
                case EInputSignalSignalGeneratorParameters.UpperLimit:
                    this.Model.UpperLimit = (float)value;
                    break;
                case EInputSignalSignalGeneratorParameters.Frequency:
                    this.Model.Frequency = (float)value;
                    break;
                case EInputSignalSignalGeneratorParameters.PhaseDelay:
                    this.Model.PhaseDelay = (float)value;
                    break;
                case EInputSignalSignalGeneratorParameters.Shape:
                    this.Model.Shape = (ESignalGeneratorShape)value;
                    break;
                case EInputSignalSignalGeneratorParameters.DutyCycle:
                    this.Model.DutyCycle = (float)value;
                    break;
                case EInputSignalSignalGeneratorParameters.StairsNumber:
                    // The stair count arrives as a boxed float and is truncated, so 4.9 becomes 4.
                    // Direction is not touched here.
                    this.Model.StairsNumber = (int)(float)value;
                    break;
            }

            this.UpdatePlot();

            this.PropagateModelChange(this.Model);
        }

        /// <summary>
        /// Method to update points in plot based on signal generator shape.
        /// </summary>
        private void UpdatePlot()
        {
            // The time step of every generator is 1/Frequency, so a zero frequency would give
            // infinite x values. Returning early leaves the previous chart in place.
            if (this.Model.Frequency == 0)
            {
                return;
            }

            // The limits are converted to a centre and half-span. Lower 2 and upper 10 give
            // amplitude 4 and offset 6.
            var amplitude = (this.Model.UpperLimit - this.Model.LowerLimit) / 2;
            var offset = this.Model.LowerLimit + amplitude;

            // Every generator receives 100 samples per period and the same amplitude and offset.
            switch (this.Model.Shape)
            {
                case ESignalGeneratorShape.Sine:
                    // sin amplitude range = (-1.0 ... 1.0)
                    this.Model.StepPointsChart = new ChartValues<ObservablePoint>(this.ComputeSinePoints(100, amplitude, offset));
                    break;
                case ESignalGeneratorShape.Triangle:
                    // triangle amplitude range = (-1.0 ... 1.0)
                    this.Model.StepPointsChart = new ChartValues<ObservablePoint>(this.ComputeTrianglePoints(100, amplitude, offset));
                    break;
                case ESignalGeneratorShape.Pulse:
                    this.Model.StepPointsChart = new ChartValues<ObservablePoint>(this.ComputePulsePoints(100, amplitude, offset));
                    break;
                case ESignalGeneratorShape.Square:
                    // square amplitude range: (-amplitude ... amplitude)
                    this.Model.StepPointsChart = new ChartValues<ObservablePoint>(this.ComputeSquarePoints(100, amplitude, offset));
                    break;
                case ESignalGeneratorShape.Sawtooth:
                    // sawtooth amplitude range = (-1.0 ... 1.0)
                    this.Model.StepPointsChart = new ChartValues<ObservablePoint>(this.ComputeSawtoothPoints(100, amplitude, offset));
                    break;
                case ESignalGeneratorShape.Staircase:
                    this.Model.StepPointsChart = new ChartValues<ObservablePoint>(this.ComputeStaircasePoints(100, amplitude, offset));
                    break;
                // A shape with no generator leaves the chart unchanged.
                default:
                    return;
            }
        }

        /// <summary>
        /// Computes shape characteristic point for plot.
        /// </summary>
        /// <param name="samplesPerPeriod">
        /// Number of samples in single one period.
        /// </param>
        /// <param name="amplitude">
        /// Amplitude of function.
        /// </param>
        /// <param name="offset">
        /// Offset of function.
        /// </param>
        /// <returns>
        /// Points characteristic for this shape.
        /// </returns>
        private IEnumerable<ObservablePoint> ComputeSinePoints(int samplesPerPeriod, float amplitude, float offset)
        {
            const double TwoPi = 3.141592653589793 * 2.0;
            // The upper bound is inclusive, so 101 points cover exactly one period and the last
            // point repeats the phase of the first.
            for (var sampleCounter = 0; sampleCounter <= samplesPerPeriod; sampleCounter++)
            {
                var t = (TwoPi * sampleCounter) / samplesPerPeriod;
                // PhaseDelay is in degrees and is converted to radians here. A delay of 90 puts
                // sample 0 at the peak.
                t = Math.Sin(t + ((this.Model.PhaseDelay * System.Math.PI) / 180.0f));

                // The x value is in milliseconds. At 50 Hz the period is 20 ms, so each of the 100
                // steps is 0.2 ms.
                yield return new ObservablePoint(sampleCounter * ((1.0f / this.Model.Frequency) / samplesPerPeriod) * 1000, (amplitude * t) + offset);
            }
        }

        /// <summary>
        /// Computes shape characteristic point for plot.
        /// </summary>
        /// <param name="samplesPerPeriod">
        /// Number of samples in single one period.
        /// </param>
        /// <param name="amplitude">
        /// Amplitude of function.
        /// </param>
        /// <param name="offset">
        /// Offset of function.
        /// </param>
        /// <returns>
        /// Points characteristic for this shape.
        /// </returns>
        private IEnumerable<ObservablePoint> ComputeTrianglePoints(float samplesPerPeriod, float amplitude, float offset)
        {
            for (var sampleCounter = 0; sampleCounter <= samplesPerPeriod; sampleCounter++)
            {
                // The sample position is shifted by a quarter period. With 100 samples, sample 0
                // gives t = 0.25, and the next two lines turn that into 0, the midpoint. Unlike
                // the sine generator, PhaseDelay is not applied.
                var t = (float)(sampleCounter + (samplesPerPeriod / (double)4)) / samplesPerPeriod;
                // 2(t − floor(t + 0.5)) folds t into the range −1…1. At sample 25, t = 0.5 and
                // this gives −1.
                t = (float)(2 * (t - System.Math.Floor(0.5 + t)));
                // Taking the absolute value turns the fold into a triangle. Sample 25 reaches +1,
                // sample 75 reaches −1, and samples 0 and 100 sit at 0.
                t = (float)(2 * System.Math.Abs(t) - 1);
                yield return new ObservablePoint(sampleCounter * (1.0 / this.Model.Frequency / samplesPerPeriod) * 1000f, (amplitude * t) + offset);
            }
        }

        /// <summary>
        /// Computes shape characteristic point for plot.
        /// </summary>
        /// <param name="samplesPerPeriod">
        /// Number of samples in single one period.
        /// </param>
        /// <param name="amplitude">
        /// Amplitude of function.
        /// </param>
        /// <param name="offset">
        /// Offset of function.
        /// </param>
        /// <returns>
        /// Points characteristic for this shape.
        /// </returns>
        private IEnumerable<ObservablePoint> ComputeSquarePoints(float samplesPerPeriod, float amplitude, float offset)
        {
            // Two periods are drawn, each with 101 points. The last point of the first period and
            // the first point of the second share the same x value.
            for (var periodIndex = 0; periodIndex < 2; periodIndex++)
            {
                for (var sampleCounter = 0; sampleCounter <= samplesPerPeriod; sampleCounter++)
                {
                    // A sample is high while its index is below the duty percent. With duty 30,
                    // samples 0–29 sit at the upper limit and the rest at the lower limit. Duty 0
                    // gives all low, and duty 100 leaves only the last sample low.
                    if (sampleCounter < (samplesPerPeriod * (this.Model.DutyCycle / 100)))
                    {
                        yield return new ObservablePoint((periodIndex * (1.0f / this.Model.Frequency) * 1000f) + (sampleCounter * (1.0 / this.Model.Frequency / samplesPerPeriod) * 1000), amplitude + offset);
                    }
                    else
                    {
                        yield return new ObservablePoint((periodIndex * (1.0f / this.Model.Frequency) * 1000f) + (sampleCounter * (1.0 / this.Model.Frequency / samplesPerPeriod) * 1000), -amplitude + offset);
                    }
                }
            }
        }

        /// <summary>
        /// Computes shape characteristic point for plot.
        /// </summary>
        /// <param name="samplesPerPeriod">
        /// Number of samples in single one period.
        /// </param>
        /// <param name="amplitude">
        /// Amplitude of function.
        /// </param>
        /// <param name="offset">
        /// Offset of function.
        /// </param>
        /// <returns>
        /// Points characteristic for this shape.
        /// </returns>
        private IEnumerable<ObservablePoint> ComputeSawtoothPoints(float samplesPerPeriod, float amplitude, float offset)
        {
            for (var sampleCounter = 0; sampleCounter <= samplesPerPeriod; sampleCounter++)
            {
                // The sample position is the fraction of the period from 0 to 1.
                var t = (float)sampleCounter / samplesPerPeriod;
                // The same fold as the triangle, without the absolute value. The line rises from 0
                // at sample 0 to 0.98 at sample 49, jumps to −1 at sample 50, and climbs back to 0
                // at sample 100.
                t = (float)(2 * (t - System.Math.Floor(0.5 + t)));

                yield return new ObservablePoint(sampleCounter * (1.0 / this.Model.Frequency / samplesPerPeriod) * 1000, (amplitude * t) + offset);
            }
        }

        /// <summary>
        /// Computes shape characteristic point for plot.
        /// </summary>
        /// <param name="samplesPerPeriod">
        /// Number of samples in single one period.
        /// </param>
        /// <param name="amplitude">
        /// Amplitude of function.
        /// </param>
        /// <param name="offset">
        /// Offset of function.
        /// </param>
        /// <returns>
        /// Points characteristic for this shape.
        /// </returns>
        private IEnumerable<ObservablePoint> ComputePulsePoints(float samplesPerPeriod, float amplitude, float offset)
        {
            for (var periodIndex = 0; periodIndex < 2; periodIndex++)
            {
                for (var sampleCounter = 0; sampleCounter <= samplesPerPeriod; sampleCounter++)
                {
                    // The high level follows the same duty rule as the square wave.
                    if (sampleCounter < (samplesPerPeriod * (this.Model.DutyCycle / 100)))
                    {
                        yield return new ObservablePoint((periodIndex * (1.0f / this.Model.Frequency) * 1000f) + (sampleCounter * (1.0 / this.Model.Frequency / samplesPerPeriod) * 1000), amplitude + offset);
                    }
                    else
                    {
                        // The low level is drawn at 0 rather than at the lower limit, so a pulse
                        // with a raised lower limit drops below it on the chart.
                        yield return new ObservablePoint((periodIndex * (1.0f / this.Model.Frequency) * 1000f) + (sampleCounter * (1.0 / this.Model.Frequency / samplesPerPeriod) * 1000), 0);
                    }
                }
            }
        }

        /// <summary>
        /// Computes shape characteristic point for plot.
        /// </summary>
        /// <param name="samplesPerPeriod">
        /// Number of samples in single one period.
        /// </param>
        /// <param name="amplitude">
        /// Amplitude of function.
        /// </param>
        /// <param name="offset">
        /// Offset of function.
        /// </param>
        /// <returns>
        /// Points characteristic for this shape.
        /// </returns>
        private IEnumerable<ObservablePoint> ComputeStaircasePoints(float samplesPerPeriod, float amplitude, float offset)
        {
            // A signed stair count is rebuilt from the model, with a negative value meaning the
            // staircase descends.
            var stairCount = this.Model.StairDirection ? this.Model.StairsNumber : -this.Model.StairsNumber;
            for (var sampleCounter = 0; sampleCounter <= samplesPerPeriod; sampleCounter++)
            {
                // With no stairs, a flat line at 0 is drawn, independent of the offset.
                if (stairCount == 0)
                {
                    yield return new ObservablePoint(sampleCounter * (1.0 / this.Model.Frequency / samplesPerPeriod) * 1000, 0);
                    continue;
                }

                var t = (double)sampleCounter / samplesPerPeriod;
                // The period is split into |count| equal steps. With 4 stairs, samples 0–24 fall
                // on step 0, 25–49 on step 1, and so on, while sample 100 lands on step 4.
                var stairSelection = (int)(t * System.Math.Abs(stairCount));
                // Each step raises the level by 2·amplitude/|count|. With amplitude 4 and 4
                // stairs, each step adds 2.
                var delta = (2 * stairSelection * amplitude) / System.Math.Abs(stairCount);
                // Ascending steps start at −amplitude and descending steps at +amplitude. With
                // limits 2…10 and 4 ascending stairs, the levels are 2, 4, 6, 8, and the final
                // sample reaches 10.
                t = stairCount > 0 ? -amplitude + delta : amplitude - delta;

                yield return new ObservablePoint(sampleCounter * (1.0 / this.Model.Frequency / samplesPerPeriod) * 1000, t + offset);
            }
        }

        /// <inheritdoc />
        public async Task ChangeValueInDeviceAsync(EInputSignalSignalGeneratorParameters parameter, object value, bool isValid, bool omitRealTIme = false)
        {
            // Nothing is written unless the model is in real-time mode or the caller forces it
            // with omitRealTIme, and the value has passed validation.
            if (!(this.Model.IsRealTime | omitRealTIme) || !isValid)
            {
                return;
            }

            var controller = this.ControllersHolder.GetController(this.WidgetId.ElectronicId);
            var channel = controller.GetChannels(this.WidgetId.ProductProperties)[(int)this.Channel];

            switch (parameter)
            {
                case EInputSignalSignalGeneratorParameters.LowerLimit:
                    {
                        // The new lower limit from value is combined with the model's current
                        // upper limit, so the model does not need to be updated first. With upper
                        // 150 and new lower 50, amplitude is 50 and offset is 100.
                        var amplitude = (this.Model.UpperLimit - (float)value) / 2;
                        var offset = (float)value + amplitude;
                        // For COnverter, the display values go back to device scale, so 50 and 100
                        // become 0.05 and 0.1.
                        amplitude = this.Model.SelectedUnitOption == EICC4cPwmUnitType.COnverter ? amplitude / 1000 : amplitude;
                        offset = this.Model.SelectedUnitOption == EICC4cPwmUnitType.COnverter ? offset / 1000 : offset;
                        // Amplitude is written and awaited before offset, so the two SDK calls
                        // never overlap.
                        await Task.Factory.StartNew(() => { controller.SetInputSignalSignalGeneratorAmplitude(channel, amplitude); }, TaskCreationOptions.AttachedToParent);
                        await Task.Factory.StartNew(() => { controller.SetInputSignalSignalGeneratorOffset(channel, offset); }, TaskCreationOptions.AttachedToParent);
                        break;
                    }

                case EInputSignalSignalGeneratorParameters.UpperLimit:
                    {
                        // This mirrors the lower-limit case, using the new upper limit from value
                        // with the model's current lower limit.
                        var amplitude = ((float)value - this.Model.LowerLimit) / 2;
                        var offset = this.Model.LowerLimit + amplitude;
                        amplitude = this.Model.SelectedUnitOption == EICC4cPwmUnitType.COnverter ? amplitude / 1000 : amplitude;
                        offset = this.Model.SelectedUnitOption == EICC4cPwmUnitType.COnverter ? offset / 1000 : offset; 
                        await Task.Factory.StartNew(() => { controller.SetInputSignalSignalGeneratorAmplitude(channel, amplitude); }, TaskCreationOptions.AttachedToParent);
                        await Task.Factory.StartNew(() => { controller.SetInputSignalSignalGeneratorOffset(channel, offset); }, TaskCreationOptions.AttachedToParent);
                        break;
                    }

                case EInputSignalSignalGeneratorParameters.Frequency:
                    {
                        await Task.Factory.StartNew(() => { controller.SetInputSignalSignalGeneratorFrequency(channel, (float)value); }, TaskCreationOptions.AttachedToParent);
                        break;
                    }

                case EInputSignalSignalGeneratorParameters.PhaseDelay:
                    {
                        await Task.Factory.StartNew(() => { controller.SetInputSignalSignalGeneratorPhaseDelay(channel, (float)value); }, TaskCreationOptions.AttachedToParent);
                        break;
                    }

                case EInputSignalSignalGeneratorParameters.Shape:
                    {
                        // Here value is unboxed as int before the cast to shape.
                        // ChangeValueInState instead unboxes it directly as the shape type.
                        await Task.Factory.StartNew(() => { controller.SetInputSignalSignalGeneratorShape(channel, (ESignalGeneratorShape)(int)value); }, TaskCreationOptions.AttachedToParent);
                        break;
                    }

                case EInputSignalSignalGeneratorParameters.DutyCycle:
                    {
                        // The percent is converted back to the device fraction, so 25 becomes
                        // 0.25.
                        await Task.Factory.StartNew(() => { controller.SetInputSignalSignalGeneratorDutyCycles(channel, ((float)value) / 100); }, TaskCreationOptions.AttachedToParent);
                        break;
                    }

                case EInputSignalSignalGeneratorParameters.StairsNumber:
                    {
                        // The sign is taken from the model's StairDirection, so the direction must
                        // already be stored. With direction false, a value of 3 is sent as −3.
                        await Task.Factory.StartNew(() => { controller.SetInputSignalSignalGeneratorStairNumber(channel, this.Model.StairDirection ? (int)(float)value : -(int)(float)value); }, TaskCreationOptions.AttachedToParent);
                        break;
                    }
            }

            // After any parameter is written, including one matched by no case, the channel's
            // input stage is switched to the signal generator.
            await Task.Factory.StartNew(() => { controller.SetInputSignalStageSystem(channel, EInputSignalStageSystem.SignalGenerator); }, TaskCreationOptions.AttachedToParent);
        }

        /// <inheritdoc />
        public async Task SetValuesToDevice()
        {
            // The whole parameter set is written in one SDK call, with no real-time or validity
            // check. Limits go through the same amplitude, offset and COnverter conversions as
            // ChangeValueInDeviceAsync.
            var controller = this.ControllersHolder.GetController(this.WidgetId.ElectronicId);
            var channel = controller.GetChannels(this.WidgetId.ProductProperties)[(int)this.Channel];
            var amplitude = (this.Model.UpperLimit - this.Model.LowerLimit) / 2;
            var offset = this.Model.LowerLimit + amplitude;
            // Both tasks run concurrently, so there is no fixed order between writing the
            // parameters and switching the input stage.
            var tasks = new List<Task>
                            {
                                Task.Run(
                                    () => controller.SetSignalGeneratorParameters(
                                        channel,
                                        new SignalGeneratorParametersDto(
                                            this.Model.SelectedUnitOption == EICC4cPwmUnitType.COnverter ? amplitude / 1000 : amplitude,
                                            this.Model.Frequency,
                                            this.Model.SelectedUnitOption == EICC4cPwmUnitType.COnverter ? offset / 1000 : offset,
                                            this.Model.PhaseDelay,
                                            this.Model.Shape,
                                            this.Model.IsRunning,
                                            this.Model.SelectedUnitOption,
                                            this.Model.DutyCycle / 100,
                                            this.Model.StairDirection ? this.Model.StairsNumber : -this.Model.StairsNumber))),
                                Task.Run(() => controller.SetInputSignalStageSystem(channel, EInputSignalStageSystem.SignalGenerator)) 
            };

            // Waits for both writes, and surfaces any exception either one raised.
            await Task.WhenAll(tasks);
        }

        /// <inheritdoc />
        public void UnitChanged(EICC4cPwmUnitType selectedOption)
        {
            // Only the unit is stored. The limits keep their numbers and are neither rescaled nor
            // redrawn.
            this.Model.SelectedUnitOption = selectedOption;
            this.PropagateModelChange(this.Model);
        }

        /// <inheritdoc />
        public async Task ToggleRunning(bool value)
        {
            // The model is updated and propagated first. The device is written only in real-time
            // mode, where the stage switch and the run flag are sent concurrently.
            this.Model.IsRunning = value;
            this.PropagateModelChange(this.Model);
            if (this.Model.IsRealTime)
            {
                var controller = this.ControllersHolder.GetController(this.WidgetId.ElectronicId);
                var channel = controller.GetChannels(this.WidgetId.ProductProperties)[(int)this.Channel];
                var tasks = new List<Task> { Task.Run(() => controller.SetInputSignalStageSystem(channel, EInputSignalStageSystem.SignalGenerator)), Task.Run(() => controller.SetInputSignalSignalGeneratorRunning(channel, value)) };

                await Task.WhenAll(tasks);
            }
        }

        /// <inheritdoc/>
        public void StairDirectionChanged(bool value)
        {
            // The model's direction must be set before the device call, because
            // ChangeValueInDeviceAsync reads StairDirection to sign the count. That call passes
            // its guard since IsRealTime is true here. It is not awaited.
            if (this.Model.IsRealTime && this.Model.StairDirection != value)
            {
                this.Model.StairDirection = value;
                this.ChangeValueInDeviceAsync(EInputSignalSignalGeneratorParameters.StairsNumber, (float)this.Model.StairsNumber, true, false);
            }

            // The direction is stored again so that the non-real-time path, and an unchanged
            // direction, also end with the model set to value.
            this.Model.StairDirection = value;
            this.UpdatePlot();
            this.PropagateModelChange(this.Model);
        }
        
        /// <inheritdoc />
        public void RealTimeChanged()
        {
            // Only propagates the model. The real-time flag itself is not changed here.
            this.PropagateModelChange(this.Model);
        }
        #endregion
    }
}
