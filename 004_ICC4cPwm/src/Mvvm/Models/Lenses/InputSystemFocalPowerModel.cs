/*
 * Holds the focal power widget's state: slider value and whether it may change, eight double
 * current bounds taken from the constructor, the actual current, and temperature range values with
 * their edit flags.
 */
using GeneralModuleUi.Mvvm.Module.Model;
using static System.Math;

namespace ICC_4c_Pwm.Mvvm.Models.Lenses
{
    public class InputSystemFocalPowerModel : AbstractWidgetModel
    {
        public InputSystemFocalPowerModel(ActionButtonContextMenuItem[] actionList, float slideValue,
             bool isSliderValueChangeAllowed, double iMinTSpecMin, double iMaxTSpecMax, double minTLensDrift,
              double minTLensDriftMax, double maxTSoftMin, double maxTLensDrift, double minTSoftMin, double maxTSoftMax,
              float actualCurrent) : base(actionList)
        {
            SlideValue = slideValue;
            IsSliderValueChangeAllowed = isSliderValueChangeAllowed;
            // Parameters map in order to the I-prefixed properties; from minTLensDrift on, the
            // parameter names drop the leading i, so minTLensDrift fills IMinTLensDrift.
            IMinTSpecMin = iMinTSpecMin;
            IMaxTSpecMax = iMaxTSpecMax;
            IMinTLensDrift = minTLensDrift;
            IMinTLensDriftMax = minTLensDriftMax;
            IMaxTSoftMin = maxTSoftMin;
            IMaxTLensDrift = maxTLensDrift;
            IMinTSoftMin = minTSoftMin;
            IMaxTSoftMax = maxTSoftMax;
            ActualCurrent = actualCurrent;
        }

        /// <summary>
        /// SlideValue and ActualCurrent are float while the current bounds are double.
        /// </summary>
        public float SlideValue { get; set; }

        public bool IsSliderValueChangeAllowed { get; set; }

        public double IMinTSpecMin { get; set; }

        public double IMaxTSpecMax { get; set; }

        public double IMinTLensDrift { get; set; }

        public double IMinTLensDriftMax { get; set; }

        public double IMaxTSoftMin { get; set; }

        public double IMaxTLensDrift { get; set; }

        public double IMinTSoftMin { get; set; }

        public double IMaxTSoftMax { get; set; }

        /// <summary>
        /// Except ActualCurrent, the members from here on are not constructor parameters and start
        /// at false or zero.
        /// </summary>
        public bool IsRealTime { get; set; }

        public bool IsRangeUpdateVisible { get; set; }

        public bool IsRangeMinChangeAllowed { get; set; }

        public float TemperatureRangeMin { get; set; }

        public bool IsRangeMaxChangeAllowed { get; set; }

        public float TemperatureRangeMax { get; set; }

        public float ActualCurrent { get; set; }

        public bool IsUnknownXpr { get; set; }
    }
}
