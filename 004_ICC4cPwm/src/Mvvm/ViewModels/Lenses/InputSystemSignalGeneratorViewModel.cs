/*
 * Widget view model for a signal generator: it holds the lower and upper limits, frequency, phase
 * delay, duty cycle, stair count, shape and unit, and passes edits to the view executor. User
 * edits arrive three ways. The plain property setters, such as LowerLimit, schedule a device
 * write. The State setters record the value in state. The focus-lost commands do both at once.
 * OnViewExecutorChange carries model updates back through the same public setters, so they go
 * through the same parsing, snapping and order checks as typed input. The chosen unit sets the
 * bounds used by validation. Option 0 also snaps the limits to CurrentStepSize with the inherited
 * RoundToStepSize.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using ICC4cPwmSdk.Dtos;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;
using ICC_4c_Pwm.Resources;
using LiveCharts;
using LiveCharts.Defaults;
using Prism.Commands;

namespace ICC_4c_Pwm.Mvvm.ViewModels.Lenses;

/// <inheritdoc cref="IInputSystemSignalGeneratorViewExecutor" />
public class InputSystemSignalGeneratorViewModel : AbstractCurrentStepViewModel<IInputSystemSignalGeneratorViewExecutor, InputSystemSignalGeneratorModel, InputSystemSignalGeneratorViewModel>
{
    /// <summary>
    /// Zero until SetMinAndMaxFocalPower supplies a bound, and already truncated to three decimals
    /// by then.
    /// </summary>
    private double _minDiopter;
    /// <summary>
    /// Default current bounds of ±300; SetMinAndMaxCurrent replaces them and reapplies the unit.
    /// </summary>
    private double _maxCurrent = 300;
    private double _minCurrent = -300;
    private int _shape;
    private float _minimumPerUnit;
    private float _minimumAmplitudePerUnit;
    private float _maximumPerUnit;
    private double _maxDiopter = 2;
    /// <summary>
    /// Starts at -1, which matches neither unit case, so the first real unit always counts as a
    /// change in SetSelectedOption and resets the limits in state.
    /// </summary>
    private int _selectedOption = -1;
    private bool _isRunning;
    private bool _isCurrent;
    private bool _isFocalPower;
    private bool _stairDirection;
    /// <summary>
    /// Step that option-0 limits snap to; it is copied from the model's MinimumCurrentStep.
    /// </summary>
    private double _currentStepSize;
    /// <summary>
    /// Each editable value keeps its parsed number and its text together; the Text, plain and State
    /// properties of one value all read and write the same model.
    /// </summary>
    private FloatDataModel _lowerLimit = new FloatDataModel(0f);
    private FloatDataModel _frequency = new FloatDataModel(0f);
    private FloatDataModel _upperLimit = new FloatDataModel(0f);
    private FloatDataModel _phaseDelay = new FloatDataModel(0f);
    private FloatDataModel _dutyCycle = new FloatDataModel(0f);
    private FloatDataModel _stairsNumber = new FloatDataModel(0f);
    private ChartValues<ObservablePoint> _stepPointsChart;
    /// <summary>
    /// Matches the title SetSelectedOption picks for the current unit, so the axis is labelled
    /// before any unit is chosen.
    /// </summary>
    private string _yAxisTitle = Localization.InputSystem_ArbitraryVector_Current;
    private bool _isRealTime;

    /// <inheritdoc />
    public InputSystemSignalGeneratorViewModel()
    {
        // Each command sends the field's present value to both state and device, so leaving a box
        // commits it even if the property setter skipped the device write.
        FrequencyFocusLostCommand = new DelegateCommand(FrequencyFocusLost);
        LowerLimitFocusLostCommand = new DelegateCommand(LowerLimitFocusLost);
        UpperLimitFocusLostCommand = new DelegateCommand(UpperLimitFocusLost);
        PhaseDelayFocusLostCommand = new DelegateCommand(PhaseDelayFocusLost);
        DutyCycleFocusLostCommand = new DelegateCommand(DutyCycleFocusLost);
        StairsNumberFocusLostCommand = new DelegateCommand(StairsNumberFocusLost);
    }

    /// <summary>
    /// Команда срабатывает при потери фокуса элементов скважности.
    /// </summary>
    public ICommand DutyCycleFocusLostCommand { get; }

    /// <summary>
    /// Команда срабатывает при потери фокуса элементов амплитуда.
    /// </summary>
    public ICommand LowerLimitFocusLostCommand { get; }

    /// <summary>
    /// Команда срабатывает при потери фокуса элементов количеств ступенек.
    /// </summary>
    public ICommand StairsNumberFocusLostCommand { get; }

    /// <summary>
    /// Команда срабатывает при потери фокуса элементов задержки по фазе.
    /// </summary>
    public ICommand PhaseDelayFocusLostCommand { get; }

    /// <summary>
    /// Команда срабатывает при потери фокуса элементов частоты.
    /// </summary>
    public ICommand FrequencyFocusLostCommand { get; }

    /// <summary>
    /// Команда срабатывает при потери фокуса элементов смещения.
    /// </summary>
    public ICommand UpperLimitFocusLostCommand { get; }
    /// <summary>
    /// Replaced only when the model hands over a different collection instance, because
    /// OnViewExecutorChange compares references.
    /// </summary>
    public ChartValues<ObservablePoint> StepPointsChart
    {
        get => _stepPointsChart;
        set => SetProperty(ref _stepPointsChart, value);
    }
    /// <summary>
    /// Unlike IsRunning, this setter notifies the executor on every assignment, even when the value
    /// is unchanged; OnViewExecutorChange guards it with an inequality check.
    /// </summary>
    public bool StairDirection
    {
        get => _stairDirection;
        set
        {
            SetProperty(ref _stairDirection, value);
            ViewExecutorModule.StairDirectionChanged(value);
        }
    }

    private void StairsNumberFocusLost()
    {
        // State is updated before the device write, and the write carries the current validity so
        // the executor can decide whether to send it.
        ViewExecutorModule.ChangeValueInState(EInputSignalSignalGeneratorParameters.StairsNumber,
            _stairsNumber.Value);
        ViewExecutorModule.ChangeValueInDeviceAsync(EInputSignalSignalGeneratorParameters.StairsNumber,
            _stairsNumber.Value, IsValid());
    }

    private void PhaseDelayFocusLost()
    {
        ViewExecutorModule.ChangeValueInState(EInputSignalSignalGeneratorParameters.PhaseDelay,
            _phaseDelay.Value);
        ViewExecutorModule.ChangeValueInDeviceAsync(EInputSignalSignalGeneratorParameters.PhaseDelay,
            _phaseDelay.Value, IsValid());
    }

    private void UpperLimitFocusLost()
    {
        // Under option 0 the value sent is snapped, but _upperLimit itself keeps the typed number.
        // Example: with step 0.5 the value 10.3 gives Math.Round(20.6) = 21, so 10.5 is sent.
        var value = _selectedOption == 0
            ? RoundToStepSize(_upperLimit.Value, CurrentStepSize, _minCurrent, _maxCurrent)
            : _upperLimit.Value;
        ViewExecutorModule.ChangeValueInState(EInputSignalSignalGeneratorParameters.UpperLimit,
            value);
        ViewExecutorModule.ChangeValueInDeviceAsync(EInputSignalSignalGeneratorParameters.UpperLimit,
            value, IsValid());
    }

    private void LowerLimitFocusLost()
    {
        var value = _selectedOption == 0
            ? RoundToStepSize(_lowerLimit.Value, CurrentStepSize, _minCurrent, _maxCurrent)
            : _lowerLimit.Value;
        ViewExecutorModule.ChangeValueInState(EInputSignalSignalGeneratorParameters.LowerLimit,
            value);
        ViewExecutorModule.ChangeValueInDeviceAsync(EInputSignalSignalGeneratorParameters.LowerLimit,
            value, IsValid());
    }

    /// <summary>
    /// RoundToStepSize divides by this value, so it has to hold the model's step before any
    /// option-0 limit is set.
    /// </summary>
    public double CurrentStepSize
    {
        get => _currentStepSize;
        set => SetProperty(ref _currentStepSize, value);
    }

    private void FrequencyFocusLost()
    {
        ViewExecutorModule.ChangeValueInState(EInputSignalSignalGeneratorParameters.Frequency,
            _frequency.Value);
        ViewExecutorModule.ChangeValueInDeviceAsync(EInputSignalSignalGeneratorParameters.Frequency,
            _frequency.Value, IsValid());
    }

    private void DutyCycleFocusLost()
    {
        ViewExecutorModule.ChangeValueInState(EInputSignalSignalGeneratorParameters.DutyCycle,
            _dutyCycle.Value);
        ViewExecutorModule.ChangeValueInDeviceAsync(EInputSignalSignalGeneratorParameters.DutyCycle,
            _dutyCycle.Value, IsValid());
    }

    /// <summary>
    /// Записать значения в девайс.
    /// </summary>
    public void WriteValuesToDevice()
    {
        // Nothing is sent unless every field listed in IsValid passes its rule.
        if (IsValid())
        {
            ViewExecutorModule.SetValuesToDevice();
        }
    }

    /// <inheritdoc />
    public override void PostRegistration()
    {
        // Blocks the calling thread until the initial read from the device completes, so the
        // widget starts from device values.
        ViewExecutorModule.ReadValuesFromDevice().Wait();
    }

    /// <inheritdoc />
    protected override void AddValidationRules()
    {
        // The limit bounds are delegates evaluated at validation time, so they follow the unit
        // selected at that moment and bounds updated later by SetMinAndMax calls.
        Rules.AddRange("LowerLimitText",
            Localization.InputSignal_SignalGenerator_Validation_Amplitude,
            GetOffsetMinValue,
            GetMaxValue,
            axisValue => axisValue._lowerLimit.Value);
        Rules.AddRange("UpperLimitText",
            Localization.InputSignal_SignalGenerator_Validation_Offset,
            GetOffsetMinValue,
            GetMaxValue,
            axisValue => axisValue._upperLimit.Value);
        // The other values have fixed bounds: frequency 0–1000, phase delay 0–360, duty cycle
        // 0–100 and stair count 0–100.
        Rules.AddRange("FrequencyText",
            Localization.InputSignal_SignalGenerator_Validation_Frequency,
            0,
            1000,
            axisValue => axisValue._frequency.Value);
        Rules.AddRange("PhaseDelayText",
            Localization.InputSignal_SignalGenerator_Validation_PhaseDelay,
            0,
            360,
            axisValue => axisValue._phaseDelay.Value);
        Rules.AddRange("DutyCycleText",
            Localization.InputSignal_SignalGenerator_Validation_DutyCycle,
            0,
            100,
            axisValue => axisValue._dutyCycle.Value);
        Rules.AddRange("StairsNumberText",
            Localization.InputSignal_SignalGenerator_Validation_NumberOfStairs,
            0,
            100,
            axisValue => axisValue._stairsNumber.Value);
    }

    /// <summary>
    /// Only the unit is read from the passed instance; the returned bound comes from this object's
    /// fields. Any other option, including the initial -1, throws NotSupportedException when the
    /// rule is evaluated.
    /// </summary>
    private double GetOffsetMinValue(InputSystemSignalGeneratorViewModel instance) =>
        (EICC4cPwmUnitType)instance.SelectedOption switch
        {
            EICC4cPwmUnitType.Ampere => _minCurrent,
            EICC4cPwmUnitType.Diopter => _minDiopter,
            _ => throw new NotSupportedException(nameof(SelectedOption))
        };

    private double GetMaxValue(InputSystemSignalGeneratorViewModel instance) =>
        (EICC4cPwmUnitType)instance.SelectedOption switch
        {
            EICC4cPwmUnitType.Ampere => _maxCurrent,
            EICC4cPwmUnitType.Diopter => _maxDiopter,
            _ => throw new NotSupportedException(nameof(SelectedOption))
        };

    public bool IsCurrent
    {
        get => _isCurrent;
        set => SetProperty(ref _isCurrent, value);
    }

    public bool IsFocalPower
    {
        get => _isFocalPower;
        set => SetProperty(ref _isFocalPower, value);
    }

    /// <summary>
    /// Assigning the same value still reruns SetSelectedOption, which refreshes visibility and
    /// bounds without resetting the limits.
    /// </summary>
    public int SelectedOption
    {
        get => _selectedOption;
        set => SetSelectedOption(value);
    }

    public string YAxisTitle
    {
        get => _yAxisTitle;
        set => SetProperty(ref _yAxisTitle, value);
    }

    private void SetSelectedOption(int value)
    {
        // hasChanged is captured before the switch, so the bounds and title are refreshed on every
        // call but the limits are reset only on a real change.
        var hasChanged = SetProperty(ref _selectedOption, value);
        // A value that is neither unit leaves visibility, bounds and axis title as they were.
        switch ((EICC4cPwmUnitType)_selectedOption)
        {
            case EICC4cPwmUnitType.Ampere:
                SetVisibility(true, false);
                MinimumPerUnit = (float)_minCurrent;
                MaximumPerUnit = (float)_maxCurrent;
                YAxisTitle = Localization.InputSystem_ArbitraryVector_Current;
                break;
            case EICC4cPwmUnitType.Diopter:
                SetVisibility(false, true);
                MinimumPerUnit = (float)_minDiopter;
                MaximumPerUnit = (float)_maxDiopter;
                YAxisTitle = Localization.InputSystem_ArbitraryVector_FocalPower;
                break;
        }

        // Reset on every call, whatever the unit.
        MinimumAmplitudePerUnit = 0;
        if (hasChanged)
        {
            ViewExecutorModule.UnitChanged((EICC4cPwmUnitType)_selectedOption);
            // Places the limits at one quarter and three quarters of the unit range. With current
            // -300..300 this gives -300 + 600/4 = -150 and -300 + 1800/4 = 150; with diopters 0..2
            // it gives 0.5 and 1.5.
            ViewExecutorModule.ChangeValueInState(EInputSignalSignalGeneratorParameters.LowerLimit,
                (float)(MinimumPerUnit + (MaximumPerUnit - MinimumPerUnit) / 4));
            ViewExecutorModule.ChangeValueInState(EInputSignalSignalGeneratorParameters.UpperLimit,
                (float)(MinimumPerUnit + ((MaximumPerUnit - MinimumPerUnit) * 3) / 4));
        }
    }

    public bool IsRunning
    {
        get => _isRunning;
        set
        {
            // The executor is told only on a real change. This covers values set from the model,
            // which also pass through here.
            if (_isRunning != value)
            {
                SetProperty(ref _isRunning, value);
                ViewExecutorModule.ToggleRunning(value);
            }
        }
    }

    private bool IsValid()
    {
        // Shape and every Text property are checked, so one out-of-range field marks every device
        // write as invalid.
        return base.IsValid(nameof(Shape),
            nameof(LowerLimitText), nameof(UpperLimitText), nameof(FrequencyText),
            nameof(PhaseDelayText), nameof(DutyCycleText), nameof(StairsNumberText));
    }

    private void SetVisibility(bool isCurrentVisible, bool isFocalPowerVisible)
    {
        IsCurrent = isCurrentVisible;
        IsFocalPower = isFocalPowerVisible;
    }

    /// <summary>
    /// Минимум в единицах.
    /// </summary>
    public float MinimumPerUnit
    {
        get => _minimumPerUnit;
        set => SetProperty(ref _minimumPerUnit, value);
    }

    /// <summary>
    /// Минимальная амплитуда в единицах.
    /// </summary>
    public float MinimumAmplitudePerUnit
    {
        get => _minimumAmplitudePerUnit;
        set => SetProperty(ref _minimumAmplitudePerUnit, value);
    }

    /// <summary>
    /// Максимум в единицах.
    /// </summary>
    public float MaximumPerUnit
    {
        get => _maximumPerUnit;
        set => SetProperty(ref _maximumPerUnit, value);
    }

    public bool IsRealTime
    {
        get => _isRealTime;
        set => SetProperty(ref _isRealTime, value);
    }

    public int Shape
    {
        get => _shape;
        set
        {
            if (SetProperty(ref _shape, value))
            {
                ViewExecutorModule.ChangeValueInDeviceAsync(EInputSignalSignalGeneratorParameters.Shape,
                    _shape, IsValid());
                ViewExecutorModule.ChangeValueInState(EInputSignalSignalGeneratorParameters.Shape,
                    _shape);
            }
        }
    }
    /// <summary>
    /// Stores the text only, with no device or state call. Validation rules and IsValid are keyed
    /// on these Text names.
    /// </summary>
    public string LowerLimitText { get => _lowerLimit.Representation; set => SetProperty(ref _lowerLimit, value); }

    public string LowerLimit
    {
        get => _lowerLimit.Representation;
        set
        {
            // Option 0 snaps to the current step. Other units round to three decimals, for example
            // 1.23456 becomes Math.Round(1234.56) / 1000 = 1.235. double.Parse uses the current
            // culture and throws on text it cannot parse.
            var limit = _selectedOption == 0
                ? RoundToStepSize((float)double.Parse(value), CurrentStepSize, _minCurrent, _maxCurrent)
                : (float)Math.Round(double.Parse(value) * 1000) / 1000;
            // A lower limit above the present upper limit is dropped without notice. Example: with
            // upper 100, setting 150 leaves the lower limit unchanged.
            if (_upperLimit.Value < limit) { return; }

            // The snapped number is formatted back in the current culture, matching the culture
            // used by double.Parse above.
            if (SetProperty(ref _lowerLimit, limit.ToString(CultureInfo.CurrentCulture)))
            {
                // No device write is scheduled while the parsed value is NaN.
                if (float.IsNaN(_lowerLimit.Value)) { return; }

                // The device write is passed as a callback, so when it runs is decided by
                // SetWhenAvailable, and it reads the field's value at that time.
                SetWhenAvailable(_lowerLimit,
                    () =>
                    {
                        ViewExecutorModule.ChangeValueInDeviceAsync(
                            EInputSignalSignalGeneratorParameters.LowerLimit,
                            _lowerLimit.Value, IsValid());
                    });
            }
        }
    }

    /// <summary>
    /// Records the value in state through a callback given to SetPropertyIfStable, which decides
    /// whether that callback runs.
    /// </summary>
    public string LowerLimitState { get => _lowerLimit.Representation; set => SetPropertyIfStable(_lowerLimit,
        () => ViewExecutorModule.ChangeValueInState(EInputSignalSignalGeneratorParameters.LowerLimit, _lowerLimit.Value));}
    public string DutyCycleText { get => _dutyCycle.Representation; set => SetProperty(ref _dutyCycle, value); }

    public string DutyCycle
    {
        get => _dutyCycle.Representation;
        set
        {
            // The duty cycle, stair count, frequency and phase delay setters differ from the limit
            // setters: they take the text as given, with no snapping and no order check.
            if (SetProperty(ref _dutyCycle, value))
            {
                if (float.IsNaN(_dutyCycle.Value)) { return; }

                SetWhenAvailable(_dutyCycle,
                    () =>
                    {
                        ViewExecutorModule.ChangeValueInDeviceAsync(EInputSignalSignalGeneratorParameters.DutyCycle,
                            _dutyCycle.Value, IsValid());
                    });
            }
        }
    }

    public string DutyCycleState { get => _dutyCycle.Representation; set => SetPropertyIfStable(_dutyCycle,
        () => ViewExecutorModule.ChangeValueInState(EInputSignalSignalGeneratorParameters.DutyCycle, _dutyCycle.Value));}
    public string StairsNumberText { get => _stairsNumber.Representation; set => SetProperty(ref _stairsNumber, value); }

    public string StairsNumber
    {
        get => _stairsNumber.Representation;
        set
        {
            if (SetProperty(ref _stairsNumber, value))
            {
                if (float.IsNaN(_stairsNumber.Value)) { return; }

                SetWhenAvailable(_stairsNumber,
                    () =>
                    {
                        ViewExecutorModule.ChangeValueInDeviceAsync(EInputSignalSignalGeneratorParameters.StairsNumber,
                            _stairsNumber.Value, IsValid());
                    });
            }
        }
    }

    public string StairsNumberState { get => _stairsNumber.Representation; set => SetPropertyIfStable(_stairsNumber,
        () => ViewExecutorModule.ChangeValueInState(EInputSignalSignalGeneratorParameters.StairsNumber, _stairsNumber.Value));}
    public string FrequencyText { get => _frequency.Representation; set => SetProperty(ref _frequency, value); }

    public string Frequency
    {
        get => _frequency.Representation;
        set
        {
            if (SetProperty(ref _frequency, value))
            {
                if (float.IsNaN(_frequency.Value)) { return; }

                SetWhenAvailable(_frequency,
                    () =>
                    {
                        ViewExecutorModule.ChangeValueInDeviceAsync(EInputSignalSignalGeneratorParameters.Frequency,
                            _frequency.Value, IsValid());
                    });
            }
        }
    }
    /// <summary>
    /// Same pattern as the other State properties: only state is updated, never the device.
    /// </summary>
    public string FrequencyState { get => _frequency.Representation; set => SetPropertyIfStable(_frequency, () =>
        ViewExecutorModule.ChangeValueInState(EInputSignalSignalGeneratorParameters.Frequency, _frequency.Value));}
    public string PhaseDelayText { get => _phaseDelay.Representation; set => SetProperty(ref _phaseDelay, value); }

    public string PhaseDelay
    {
        get => _phaseDelay.Representation;
        set
        {
            if (SetProperty(ref _phaseDelay, value))
            {
                if (float.IsNaN(_phaseDelay.Value)) { return; }

                SetWhenAvailable(_phaseDelay,
                    () =>
                    {
                        ViewExecutorModule.ChangeValueInDeviceAsync(EInputSignalSignalGeneratorParameters.PhaseDelay,
                            _phaseDelay.Value, IsValid());
                    });
            }
        }
    }

    public string PhaseDelayState { get => _phaseDelay.Representation; set => SetPropertyIfStable(_phaseDelay,
        () => ViewExecutorModule.ChangeValueInState(EInputSignalSignalGeneratorParameters.PhaseDelay, _phaseDelay.Value));}
    public string UpperLimitText { get => _upperLimit.Representation; set => SetProperty(ref _upperLimit, value); }

    public string UpperLimit
    {
        get => _upperLimit.Representation;
        set
        {
            // Mirror of LowerLimit: snapped or rounded the same way, and rejected when it would
            // fall below the present lower limit.
            var limit = _selectedOption == 0
                ? RoundToStepSize((float)double.Parse(value), CurrentStepSize, _minCurrent, _maxCurrent)
                : (float)Math.Round(double.Parse(value) * 1000) / 1000;
            if (_lowerLimit.Value > limit) { return; }

            if (SetProperty(ref _upperLimit, limit.ToString(CultureInfo.CurrentCulture)))
            {
                if (float.IsNaN(_upperLimit.Value)) { return; }

                SetWhenAvailable(_upperLimit,
                    () =>
                    {
                        ViewExecutorModule.ChangeValueInDeviceAsync(
                            EInputSignalSignalGeneratorParameters.UpperLimit,
                            _upperLimit.Value, IsValid());
                    });
            }
        }
    }

    public string UpperLimitState { get => _upperLimit.Representation; set => SetPropertyIfStable(_upperLimit,
        () => ViewExecutorModule.ChangeValueInState(
            EInputSignalSignalGeneratorParameters.UpperLimit,
            _upperLimit.Value)); } 

    /// <summary>
    /// Установить минимальный и максимальный токи.
    /// </summary>
    /// <param name="minCurrent">Минимальный ток.</param>
    /// <param name="maxCurrent">Максимальный ток.</param>
    public void SetMinAndMaxCurrent(double minCurrent, double maxCurrent)
    {
        // The bounds are replaced before the unit is reapplied. Because the option is unchanged,
        // SetSelectedOption refreshes MinimumPerUnit and MaximumPerUnit but leaves the limits
        // alone.
        _minCurrent = minCurrent;
        _maxCurrent = maxCurrent;
        SetSelectedOption(_selectedOption);
    }

    /// <summary>
    /// Установить минимально и максимально допустимую оптическую силу.
    /// </summary>
    /// <param name="minDiopter">Минимальная диоптрия.</param>
    /// <param name="maxDiopter">Максимальная диоптрия.</param>
    public void SetMinAndMaxFocalPower(double minDiopter, double maxDiopter)
    {
        // Rounds toward zero at three decimals, so the stored range never reaches past the given
        // one. Example: -1.2345 gives Math.Ceiling(-1234.5) / 1000 = -1.234, and 2.9999 gives
        // 2.999.
        _minDiopter = minDiopter < 0 ? Math.Ceiling(minDiopter * 1000) / 1000 : Math.Floor(minDiopter * 1000) / 1000;
        _maxDiopter = maxDiopter < 0 ? Math.Ceiling(maxDiopter * 1000) / 1000 : Math.Floor(maxDiopter * 1000) / 1000;
        SetSelectedOption(_selectedOption);
    }

    public override void OnViewExecutorChange(InputSystemSignalGeneratorModel model)
    {
        if (model is null) { return; }

        // Each value is compared before it is assigned, so an unchanged model raises no
        // notifications and makes no executor calls.
        if (IsRealTime != model.IsRealTime)
        {
            IsRealTime = model.IsRealTime;
        }

        if (IsRunning != model.IsRunning)
        {
            IsRunning = model.IsRunning;
        }

        // The unit comes first, so the limits below are snapped and validated in it. A unit that
        // comes with the model keeps the model's limits: only a unit the user picks resets them to
        // the quarter-range defaults, so the field is set before SetSelectedOption applies the
        // unit's bounds.
        if (SelectedOption != (int)model.SelectedUnitOption)
        {
            // RaisePropertyChanged follows because the field was written directly and SetProperty
            // inside SetSelectedOption sees no change to report.
            _selectedOption = (int)model.SelectedUnitOption;
            SetSelectedOption(_selectedOption);
            RaisePropertyChanged(nameof(SelectedOption));
        }

        // Values closer than 0.0001 count as equal, which absorbs float round-trip differences
        // between the model and the parsed text.
        if (Math.Abs(_lowerLimit.Value - model.LowerLimit) > 0.0001)
        {
            // Setting through the public setter runs the same parsing, snapping and order checks
            // as user input. When the new lower limit is above the old upper limit, the upper
            // limit is applied first so the lower limit is not rejected.
            if (model.LowerLimit > _upperLimit.Value)
            {
                UpperLimit = model.UpperLimit.ToString(CultureInfo.CurrentCulture);
            }

            LowerLimit = model.LowerLimit.ToString(CultureInfo.CurrentCulture);
        }

        // Runs after the lower-limit block; if the upper limit was already applied there, the
        // difference is now below tolerance and this is skipped.
        if (Math.Abs(_upperLimit.Value - model.UpperLimit) > 0.0001)
        {
            UpperLimit = model.UpperLimit.ToString(CultureInfo.CurrentCulture);
        }

        if (Math.Abs(_frequency.Value - model.Frequency) > 0.0001)
        {
            Frequency = model.Frequency.ToString(CultureInfo.CurrentCulture);
        }

        if (Math.Abs(_phaseDelay.Value - model.PhaseDelay) > 0.0001)
        {
            PhaseDelay = model.PhaseDelay.ToString(CultureInfo.CurrentCulture);
        }

        if (_shape != (int)model.Shape)
        {
            // Shape has a direct setter, so this schedules a device write and a state update just
            // like a user selection.
            Shape = (int)model.Shape;
        }

        if (Math.Abs(_dutyCycle.Value - model.DutyCycle) > 0.0001)
        {
            DutyCycle = model.DutyCycle.ToString(CultureInfo.CurrentCulture);
        }

        if (Math.Abs(_stairsNumber.Value - model.StairsNumber) > 0.0001)
        {
            StairsNumber = model.StairsNumber.ToString(CultureInfo.CurrentCulture);
        }

        if (StairDirection != model.StairDirection)
        {
            StairDirection = model.StairDirection;
        }

        // The step is applied after the limits, so limits arriving in the same update are snapped
        // with the step held before it.
        if (Math.Abs(CurrentStepSize - model.MinimumCurrentStep) > 0.0001)
        {
            CurrentStepSize = model.MinimumCurrentStep;
        }

        if (StepPointsChart != model.StepPointsChart)
        {
            StepPointsChart = model.StepPointsChart;
        }
    }

    /// <summary>
    /// Only forwards to the executor; IsRealTime itself is refreshed later from the model in
    /// OnViewExecutorChange.
    /// </summary>
    public void RealTimeChanged()
    {
        ViewExecutorModule.RealTimeChanged();
    }

    /// <summary>
    /// Only forwards the channel to the executor; this view model keeps no copy of it.
    /// </summary>
    public void SetChannel(EIcc4CInputSystemChannel channel)
    {
        ViewExecutorModule.SetChannel(channel);
    }
}
