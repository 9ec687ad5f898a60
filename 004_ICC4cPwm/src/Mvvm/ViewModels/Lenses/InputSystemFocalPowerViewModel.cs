/*
 * Drives a focal-power slider for a lens input channel together with a guaranteed temperature
 * range. The slider value and both range bounds follow one pattern: the plain setter sends to the
 * device through SetWhenAvailable, the State setter records in executor state, the Text setter
 * only displays, and focus-lost commands store in state. A bar of BarSize pixels maps the spec
 * span to pixels, with the slider, green and orange bands placed inside it. PostRegistration
 * builds the range rules, waits for limits and device values, then starts model updates, which are
 * stopped on close and restarted on reopen.
 */
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC_4c_Pwm.Mvvm.Module.ViewModel.Rules;
using ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Dtos;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using GeneralModuleUi;

namespace ICC_4c_Pwm.Mvvm.ViewModels.Lenses
{
    public class InputSystemFocalPowerViewModel :
        AbstractWidgetRealTimeSliderViewModel<IInputSystemFocalPowerViewExecutor, InputSystemFocalPowerModel, InputSystemFocalPowerViewModel>
    {
        #region Fields

        private bool _isRangeUpdateVisible = false;

        /// <summary>
        /// Guaranteed temperature limits read from the executor; they become the allowed range of
        /// both RangeMin and RangeMax.
        /// </summary>
        private float _minimumTemperature;
        private float _maximumTemperature;
        private float _actualCurrent;

        /// <summary>
        /// Width of the bar in pixels; every pixel property scales against it.
        /// </summary>
        private int _barSize = 450;
        /// <summary>
        /// Defaults until the model supplies values: spec span -5 to 5, soft slider limits -4 to 4,
        /// and thresholds that make a green band from -3 to 3 and an orange band from -3.5 to 3.5.
        /// </summary>
        private double _iMinTSpecMin = -5.0;
        private double _iMaxTSpecMax = 5.0;
        private FloatDataModel _iLensTLens = new FloatDataModel(0.0f);

        private double _iMinTSoftMin = -4.0;
        private double _iMaxTSoftMax = 4.0;

        private double _iMinTLensDrift = -3.5;
        private double _iMinTLensDriftMax = -3.0;
        private double _iMaxTSoftMin = 3.0;
        private double _iMaxTLensDrift = 3.5;

        private Brush _valueForeground = Brushes.Black;

        /// <summary>
        /// Lower and upper bounds of the temperature range; each setter checks the new value
        /// against the other bound.
        /// </summary>
        private FloatDataModel _rangeMin = new FloatDataModel(0.0f);
        private FloatDataModel _rangeMax = new FloatDataModel(0.0f);
        #endregion


        public void DecreaseStaticValue()
        {
            // Steps by 0.001 through SlideValue, so the step is rounded, coloured and sent to the
            // device like a typed value.
            SlideValue = (_iLensTLens.Value - 0.001f).ToString(CultureInfo.CurrentCulture);
        }

        public void IncreaseStaticValue()
        {
            SlideValue = (_iLensTLens.Value + 0.001f).ToString(CultureInfo.CurrentCulture);
        }
        
        #region Commands

        public ICommand StaticValueFocusLostCommand { get; set; }

        public ICommand TemperatureRangeCommand { get; set; }

        public ICommand RangeMinFocusLostCommand { get; set; }

        public ICommand RangeMaxFocusLostCommand { get; set; }

        public ICommand PlusButtonCommand { get; }

        public ICommand MinusButtonCommand { get; }

        #endregion

        public InputSystemFocalPowerViewModel()
        {
            StaticValueFocusLostCommand = new DelegateCommand(StaticValueFocusLost);

            TemperatureRangeCommand = new DelegateCommand(() =>
            {
                ViewExecutorModule.ShowRangeChange();
            });

            RangeMaxFocusLostCommand = new DelegateCommand(RangeMaxFocusLost);

            RangeMinFocusLostCommand = new DelegateCommand(RangeMinFocusLost);

            PlusButtonCommand = new DelegateCommand(IncreaseStaticValue);

            MinusButtonCommand = new DelegateCommand(DecreaseStaticValue);
        }

        private void StaticValueFocusLost()
        {
            // Stores in state first, then writes to the device with the validity flag and a false
            // third argument.
            ViewExecutorModule.ChangeValueInState(_iLensTLens.Value);
            ViewExecutorModule.ChangeValueInDeviceAsync(_iLensTLens.Value, IsValid(), false);
        }

        #region Framework
        public int BarSize
        {
            get
            {
                return _barSize;
            }
            set
            {
                SetProperty(ref _barSize, value);
            }
        }

        /// <summary>
        /// Centres the slider in the bar; with the defaults SliderWidth is 360, so the offset is
        /// (450 - 360) / 2 = 45.
        /// </summary>
        public int SliderOffset => (_barSize - SliderWidth) / 2;

        public int SliderWidth
        {
            get
            {
                // Soft span as a share of the spec span, in pixels, truncated by the int cast: (4
                // - -4) / 10 * 450 = 360.
                return (int)((_iMaxTSoftMax - _iMinTSoftMin) / Range * _barSize);
            }
        }

        public double SliderMin
        {
            get => _iMinTSoftMin;
        }

        public double SliderMax
        {
            get => _iMaxTSoftMax;
        }

        public int GreenWidth
        {
            get
            {
                // With the defaults the offset is round((-3 - -5) / 10 * 450) = 90 and the width
                // round(6 / 10 * 450) = 270.
                int initialOffset = (int)Math.Round((_iMinTLensDriftMax - _iMinTSpecMin) / Range * _barSize);

                int initialWidth = (int)Math.Round((_iMaxTSoftMin - _iMinTLensDriftMax) / Range * _barSize);
                // A band that starts left of the spec minimum loses the part lying outside the
                // bar.
                if (initialOffset < 0)
                {
                    return Math.Min(initialWidth + initialOffset, BarSize);
                }

                // A band running past the right end is cut to fit; for example offset 400 with
                // width 100 gives 50.
                if (initialWidth + initialOffset > BarSize)
                {
                    initialWidth = BarSize - initialOffset;
                }

                return Math.Min(initialWidth, BarSize);
            }
        }

        public int GreenOffset
        {
            get
            {
                // Clamped at 0 to match the shortened width in GreenWidth.
                return Math.Max((int)Math.Round((_iMinTLensDriftMax - _iMinTSpecMin) / Range * _barSize), 0);
            }
        }

        public int OrangeWidth
        {
            get
            {
                // With the defaults the offset is round(1.5 / 10 * 450); 67.5 rounds to even,
                // giving 68, and the width is round(7 / 10 * 450) = 315.
                int initialOffset = (int)Math.Round((_iMinTLensDrift - _iMinTSpecMin) / Range * _barSize);

                int initialWidth = (int)Math.Round((_iMaxTLensDrift - _iMinTLensDrift) / Range * _barSize);
                if (initialOffset < 0)
                {
                    return Math.Min(initialWidth + initialOffset, BarSize);
                }

                if (initialWidth + initialOffset > BarSize)
                {
                    initialWidth = BarSize - initialOffset;
                }

                return Math.Min(initialWidth, BarSize);
            }
        }

        public int OrangeOffset
        {
            get
            {
                return Math.Max((int)Math.Round((_iMinTLensDrift - _iMinTSpecMin) / Range * _barSize), 0);
            }
        }

        /// <summary>
        /// Spec span used as the denominator of every pixel conversion; 10 with the defaults.
        /// </summary>
        private double Range => _iMaxTSpecMax - _iMinTSpecMin;

        public string SlideValueText
        {
            get
            {
                return _iLensTLens.Representation;
            }
            set
            {
                // Stores and notifies only; nothing is sent to state or the device.
                SetProperty(ref _iLensTLens, value);
            }
        }

        [TriggersGooey]
        public string SlideValue
        {
            get
            {
                return _iLensTLens.Representation;
            }
            set
            {
                // The text is parsed with the current culture and rounded to three decimals, so
                // "1.23456" becomes 1.235; text that does not parse makes Double.Parse throw here.
                value = Math.Round(Double.Parse(value), 3).ToString();

                if (SetProperty(ref _iLensTLens, value) && !Single.IsNaN(_iLensTLens.Value))
                {
                    // The colour is recomputed only when the value was accepted and is a number.
                    SetValueColor();
                    SetWhenAvailable(_iLensTLens, () =>
                    {
                        ViewExecutorModule.ChangeValueInDeviceAsync(_iLensTLens.Value, IsValid(), false);
                    });
                }
            }
        }

        public float ActualCurrent
        {
            get
            {
                return _actualCurrent;
            }

            set
            {
                SetProperty(ref _actualCurrent, value);
            }
        }

        public Brush ValueForeground
        {
            get
            {
                return _valueForeground;
            }
            set
            {
                SetProperty(ref _valueForeground, value);
            }
        }
        /// <summary>
        /// Black inside the green band, orange inside the orange band, red elsewhere. The bounds
        /// are exclusive, so with the defaults 3.0 is orange and 3.5 is red.
        /// </summary>
        private void SetValueColor()
        {
            if(_iLensTLens.Value > _iMinTLensDriftMax && _iLensTLens.Value < _iMaxTSoftMin)
            {
                _valueForeground = Brushes.Black;
            }
            else if(_iLensTLens.Value > _iMinTLensDrift && _iLensTLens.Value < _iMaxTLensDrift)
            {
                _valueForeground = Brushes.Orange;
            }
            else
            {
                _valueForeground = Brushes.Red;
            }
        }

        public bool IsRangeUpdateVisible
        {
            get
            {
                return _isRangeUpdateVisible;
            }

            set
            {
                SetProperty(ref _isRangeUpdateVisible, value);

            }
        }

        public string SlideValueState
        {
            get
            {
                return _iLensTLens.Representation;
            }
            set
            {
                // The state write uses the value already held in _iLensTLens.
                SetPropertyIfStable(_iLensTLens, () =>
                {
                    ViewExecutorModule.ChangeValueInState(_iLensTLens.Value);
                });
            }
        }
        #endregion Framework

        public override void OnViewExecutorChange(InputSystemFocalPowerModel model)
        {
            if (model == null)
            {
                return;
            }

            if (IsRangeUpdateVisible != model.IsRangeUpdateVisible)
            {
                IsRangeUpdateVisible = model.IsRangeUpdateVisible;
            }

            // The slider follows the model only when the model allows it and the values differ by
            // more than 0.0001. Going through SlideValue also re-colours the value and sends it to
            // the device.
            if (Math.Abs(_iLensTLens.Value - model.SlideValue) > 0.0001 && model.IsSliderValueChangeAllowed)
            {
                SlideValue = model.SlideValue.ToString();
            }

            // Limits are copied into fields without notification, so the bar layout properties
            // pick them up when they are next read.
            if (Math.Abs(_iMinTSpecMin - model.IMinTSpecMin) > 0.0001)
            {
                _iMinTSpecMin = model.IMinTSpecMin;
            }

            if (Math.Abs(_iMaxTSpecMax - model.IMaxTSpecMax) > 0.0001)
            {
                _iMaxTSpecMax = model.IMaxTSpecMax;
            }

            if (Math.Abs(_iMinTLensDrift - model.IMinTLensDrift) > 0.0001)
            {
                _iMinTLensDrift = model.IMinTLensDrift;
            }

            if (Math.Abs(_iMinTLensDriftMax - model.IMinTLensDriftMax) > 0.0001)
            {
                _iMinTLensDriftMax = model.IMinTLensDriftMax;
            }

            if (Math.Abs(_iMaxTSoftMin - model.IMaxTSoftMin) > 0.0001)
            {
                _iMaxTSoftMin = model.IMaxTSoftMin;
            }

            if (Math.Abs(_iMaxTLensDrift - model.IMaxTLensDrift) > 0.0001)
            {
                _iMaxTLensDrift = model.IMaxTLensDrift;
            }

            if (Math.Abs(_iMinTSoftMin - model.IMinTSoftMin) > 0.0001)
            {
                _iMinTSoftMin = model.IMinTSoftMin;
            }

            if (Math.Abs(_iMaxTSoftMax - model.IMaxTSoftMax) > 0.0001)
            {
                _iMaxTSoftMax = model.IMaxTSoftMax;
            }

            if (Math.Abs(ActualCurrent - model.ActualCurrent) > 0.0001)
            {
                ActualCurrent = model.ActualCurrent;
            }

            // Range bounds are taken from the model only when the model allows the change, and
            // they go through the rounding and ordering checks of the setters.
            if (Math.Abs(_rangeMax.Value - model.TemperatureRangeMax) > 0.0001 && model.IsRangeMaxChangeAllowed)
            {
                RangeMax = model.TemperatureRangeMax.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }

            if (Math.Abs(_rangeMin.Value - model.TemperatureRangeMin) > 0.0001 && model.IsRangeMinChangeAllowed)
            {
                RangeMin = model.TemperatureRangeMin.ToString(System.Globalization.CultureInfo.CurrentCulture);
            }
        }

        public override void PostRegistration()
        {
            // Runs before the reads so that the temperature limits and range rules are in place.
            SetFocalPowerBoundaries();

            // Wait blocks until each read completes, so the model is filled before updates start.
            ViewExecutorModule.GetScrollingLimits().Wait();
            ViewExecutorModule.GetValuesFromDevice().Wait();
            ViewExecutorModule.StartUpdatingModel();
        }

        public void SetFocalPowerBoundaries()
        {
            (MinimumTemperature, MaximumTemperature) = ViewExecutorModule.GetMinimumAndMaximumGuaranteedTemperatureLimits();

            // Both bounds share one allowed range; with limits -20 to 60, for example, a RangeMax
            // of 70 fails the rule.
            Rules.AddRange(nameof(RangeMaxText), Localization.GuaranteedTemperatureRange_ValidationRule, MinimumTemperature, MaximumTemperature,
                x => x._rangeMax.Value);

            Rules.AddRange(nameof(RangeMinText), Localization.GuaranteedTemperatureRange_ValidationRule, MinimumTemperature, MaximumTemperature,
                x => x._rangeMin.Value);

        }

        public override void PostCloseWidget()
        {
            ViewExecutorModule.StopUpdatingModel();
        }
        public override void PostReopenWidget()
        {
            ViewExecutorModule.RestartUpdatingModel();
        }

        public void WriteValuesToDevice()
        {
            ViewExecutorModule.SetToDevice();
        }
        private void RangeMinFocusLost()
        {
            ViewExecutorModule.ChangeRangeMinInState(_rangeMin.Value);
        }

        private void RangeMaxFocusLost()
        {
            ViewExecutorModule.ChangeRangeMaxInState(_rangeMax.Value);
        }
        [TriggersGooey]
        public string RangeMin
        {
            get
            {
                return _rangeMin.Representation;
            }
            set
            {
                // Input is rounded to a whole number and passed through DoubleStringToFloatString.
                // It is accepted only while it stays below RangeMax: with RangeMax 40, a typed
                // 39.6 becomes 40 and is rejected.
                value = Math.Round(Convert.ToDouble(value)).ToString(System.Globalization.CultureInfo.CurrentCulture);
                string rounded = GeneralModuleUiConstants.DoubleStringToFloatString(value);
                if (_rangeMax.Value > Convert.ToSingle(rounded) && SetProperty(ref _rangeMin, rounded) && !Single.IsNaN(_rangeMin.Value))
                {
                    SetWhenAvailable(_rangeMin, () =>
                    {
                        ViewExecutorModule.ChangeRangeMinInDeviceAsync(_rangeMin.Value, IsValid(), false);
                    });
                }
            }
        }

        public string RangeMinState
        {
            get
            {
                return _rangeMin.Representation;
            }
            set
            {
                // The state write uses the bound already held in _rangeMin.
                SetPropertyIfStable(_rangeMin, () =>
                {
                    ViewExecutorModule.ChangeRangeMinInState(_rangeMin.Value);
                });
            }
        }

        public string RangeMinText
        {
            get
            {
                return _rangeMin.Representation;
            }
            set
            {
                SetProperty(ref _rangeMin, value);
            }
        }

        [TriggersGooey]
        public string RangeMax
        {
            get
            {
                return _rangeMax.Representation;
            }
            set
            {
                // Mirrors RangeMin: the rounded value is accepted only while it stays above
                // RangeMin, so with RangeMin 10 a typed 10.4 becomes 10 and is rejected.
                value = Math.Round(Convert.ToDouble(value)).ToString(System.Globalization.CultureInfo.CurrentCulture);
                string rounded = GeneralModuleUiConstants.DoubleStringToFloatString(value);
                if (_rangeMin.Value < Convert.ToSingle(rounded) && SetProperty(ref _rangeMax, rounded) && !Single.IsNaN(_rangeMax.Value))
                {
                    SetWhenAvailable(_rangeMax, () =>
                    {
                        ViewExecutorModule.ChangeRangeMaxInDeviceAsync(_rangeMax.Value, IsValid(), false);
                    });
                }
            }
        }

        public string RangeMaxState
        {
            get
            {
                return _rangeMax.Representation;
            }
            set
            {
                // The state write uses the bound already held in _rangeMax.
                SetPropertyIfStable(_rangeMax, () =>
                {
                    ViewExecutorModule.ChangeRangeMaxInState(_rangeMax.Value);
                });
            }
        }

        public string RangeMaxText
        {
            get
            {
                return _rangeMax.Representation;
            }
            set
            {
                SetProperty(ref _rangeMax, value);
            }
        }

        public float MinimumTemperature
        {
            get
            {
                return _minimumTemperature;
            }
            set
            {
                SetProperty(ref _minimumTemperature, value);
            }
        }

        public float MaximumTemperature
        {
            get
            {
                return _maximumTemperature;
            }
            set
            {
                SetProperty(ref _maximumTemperature, value);
            }
        }

        /// <summary>
        /// Only asks the executor to read the diopter; the result comes back through
        /// OnViewExecutorChange if the executor updates the model.
        /// </summary>
        public void ReadValue()
        {
            ViewExecutorModule.ReadDiopter();
        }

        public void SetChannel(EIcc4CInputSystemChannel channel)
        {
            ViewExecutorModule.SetChannel(channel);
        }
    }
}
