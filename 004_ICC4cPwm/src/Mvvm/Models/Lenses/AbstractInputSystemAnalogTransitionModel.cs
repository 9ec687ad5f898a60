/*
 * Shared state for the analog transition widgets, which plot focal analog rows on a grid. It holds
 * the permitted bounds, the chosen range inside them, and flags for analog transition, real-time
 * and linear extrapolation, all set by the constructor.
 */
using GeneralLensesModule.Dtos;
using GeneralLensesModule.Mvvm.Models;
using GeneralModuleUi.Mvvm.Module.Model;
using LiveCharts;
using LiveCharts.Defaults;

namespace ICC_4c_Pwm.Mvvm.Models.Lenses
{
    public abstract class AbstractInputSystemAnalogTransitionModel : AbstractFocalSystemGridPlotModel<FocalAnalogDataRow>
    {
        protected AbstractInputSystemAnalogTransitionModel(ActionButtonContextMenuItem[] actionList,
            bool isRangeChangeAllowed, float rangeMax, float rangeMin, float maxValue, float minValue,
            bool isAnalogTransition, bool isRealTime, bool isLinearExtrapolation) : base(actionList)
        {
            IsRangeChangeAllowed = isRangeChangeAllowed;
            RangeMax = rangeMax;
            RangeMin = rangeMin;
            MaxValue = maxValue;
            MinValue = minValue;
            IsAnalogTransition = isAnalogTransition;
            IsRealTime = isRealTime;
            IsLinearExtrapolation = isLinearExtrapolation;
        }

        public bool IsRangeChangeAllowed { get; set; }
        
        /// <summary>
        /// InputSystemAnalogTransitionCurrentViewExecutor clamps RangeMax down to MaxValue and
        /// RangeMin up to MinValue after reading them from the device.
        /// </summary>
        public float RangeMax { get; set; }
        
        public float RangeMin { get; set; }
        
        public float MaxValue { get; set; }

        public float MinValue { get; set; }

        public bool IsAnalogTransition { get; set; }

        public bool IsRealTime { get; set; }

        public bool IsLinearExtrapolation { get; set; }
    }
}
