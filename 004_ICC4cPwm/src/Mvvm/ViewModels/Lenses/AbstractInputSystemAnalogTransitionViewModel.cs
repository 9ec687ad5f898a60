/*
 * Shared view model for an analog-transition input screen. It holds a min/max input range in
 * FloatDataModel fields, fixed Minimum/Maximum limits, a paged step-point grid and plot, and two
 * mode flags. Edits flow outward: range setters and focus-lost commands parse, round and check a
 * value, then pass it through the view executor to state and device. Flag changes are forwarded
 * the same way. Updates flow inward through OnViewExecutorChange, which copies only differing
 * model values. AddMinMaxValidationRules has to run after Minimum and Maximum arrive, because the
 * range rules capture those limits when they are added.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using ICC4cPwmSdk.Dtos;
using ICC_4c_Pwm.Mvvm.Models.InformationExchange;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;
using GeneralLensesModule.Dtos;
using GeneralLensesModule.Mvvm.Models;
using GeneralLensesModule.Mvvm.ViewModels;
using GeneralLensesModule.Mvvm.Views;
using GeneralModuleUi;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using GeneralXprActuatorsModule.Mvvm.Views;
using Prism.Commands;

namespace ICC_4c_Pwm.Mvvm.ViewModels.Lenses
{
    /// <summary>
    /// TViewModel is the concrete subclass itself, which lets the validation lambdas in
    /// AddMinMaxValidationRules read its range fields as x._rangeMax and x._rangeMin.
    /// </summary>
    public abstract class AbstractInputSystemAnalogTransitionViewModel<TViewExecutor, TModel, TViewModel> :
        AbstractFocalSystemGridPlotViewModel<TViewExecutor, TModel, TViewModel, FocalAnalogDataRow>
        where TViewExecutor : IInputSystemAnalogTransitionViewExecutor<TModel>
        where TModel : AbstractInputSystemAnalogTransitionModel
        where TViewModel: AbstractInputSystemAnalogTransitionViewModel<TViewExecutor, TModel, TViewModel>
    {
        /// <summary>
        /// Limits for the range rules, filled from model.MaxValue and model.MinValue in
        /// OnViewExecutorChange.
        /// </summary>
        protected float _maximum = 0;
        protected float _minimum = 0;
        /// <summary>
        /// Current range end points; RangeMin/RangeMax, the ...Text and the ...State properties all
        /// read the Representation of these same objects.
        /// </summary>
        protected FloatDataModel _rangeMax;
        protected FloatDataModel _rangeMin;
        private bool _isAnalogTransition;
        private bool _isLinearExtrapolation;

        public ICommand RangeMinFocusLostCommand { get; set; }
        public ICommand RangeMaxFocusLostCommand { get; set; }

        protected AbstractInputSystemAnalogTransitionViewModel() : base(10)
        {
            _rangeMax = new FloatDataModel(0);
            _rangeMin = new FloatDataModel(0);

            // Focus-lost commands send the range as it stands, whether or not the text changed, so
            // state and device get the value again once editing ends.
            RangeMaxFocusLostCommand = new DelegateCommand(RangeMaxFocusLost);
            RangeMinFocusLostCommand = new DelegateCommand(RangeMinFocusLost);

            base.AddRowToGridCommand = new DelegateCommand(AddRowToGrid);
            base.DeleteRowsCommand = new DelegateCommand<object>(DeleteRows);
            base.InsertRowCommand = new DelegateCommand<object>(InsertRow);
            // Paging is handed to the executor; this view model takes PointsDataPageOffset only
            // from the model in OnViewExecutorChange.
            base.NextPageCommand = new DelegateCommand(() => ViewExecutorModule.StepPointsNextPage());
            base.PreviousPageCommand = new DelegateCommand(() => ViewExecutorModule.StepPointsPreviousPage());
            base.DataGridFocusLostCommand = new DelegateCommand<FocalAnalogDataRow>(UpdatePlotValues);
        }

        private void RangeMinFocusLost()
        {
            // State is updated before the device write, and the write carries the overall validity
            // from IsValid().
            ViewExecutorModule.ChangeRangeMinInState(_rangeMin.Value);
            ViewExecutorModule.ChangeRangeMinInDeviceAsync(_rangeMin.Value, IsValid(), false);
        }

        public void SetChannel(EIcc4CInputSystemChannel channel)
        {
            ViewExecutorModule.SetChannel(channel);
        }
        
        private void RangeMaxFocusLost()
        {
            ViewExecutorModule.ChangeRangeMaxInState(_rangeMax.Value);
            ViewExecutorModule.ChangeRangeMaxInDeviceAsync(_rangeMax.Value, IsValid(), false);
        }

        /// <summary>
        /// The limits are passed by value, so the rules keep the _minimum and _maximum present at
        /// this call (0 and 0 until set); the rules of an earlier call are replaced. Call this after
        /// Minimum and Maximum are known. NaN fails.
        /// </summary>
        protected void AddMinMaxValidationRules(string maximumLocalizedPropertyName, string minimumLocalizedPropertyName)
        {
            // ToList copies the matches first, so removing from Rules does not alter the
            // collection while it is being enumerated.
            Rules.Where(rule => rule.PropertyName == nameof(RangeMaxText) || rule.PropertyName == nameof(RangeMinText)).ToList().ForEach(rule => Rules.Remove(rule));
            // Both rules share the same _minimum.._maximum bounds, and the lambdas read the live
            // range values each time a rule is checked.
            Rules.AddRange(nameof(RangeMaxText), maximumLocalizedPropertyName, _minimum, _maximum, x => x._rangeMax.Value);
            Rules.AddRange(nameof(RangeMinText), minimumLocalizedPropertyName, _minimum, _maximum, x => x._rangeMin.Value);
        }

        public override void OnViewExecutorChange(TModel model)
        {
            if (model == null)
                return;

            // The range fields are only overwritten when IsChanged allows it, which also requires
            // model.IsRangeChangeAllowed. They are formatted with the current culture.
            if (IsChanged(_rangeMax.Value, model.RangeMax, model))
                RangeMax = model.RangeMax.ToString(CultureInfo.CurrentCulture);
            if (IsChanged(_rangeMin.Value, model.RangeMin, model))
                RangeMin = model.RangeMin.ToString(CultureInfo.CurrentCulture);
            // Minimum and Maximum pass through the same IsChanged gate as the range fields, so
            // they stay unchanged while model.IsRangeChangeAllowed is false.
            if (IsChanged(_maximum, model.MaxValue, model))
                Maximum = model.MaxValue;
            if (IsChanged(_minimum, model.MinValue, model))
                Minimum = model.MinValue;
            // The chart is replaced only when its contents differ by ObservableCollectionEquals,
            // not merely when it is a different instance.
            if (!ObservableCollectionEquals(StepPointsChart, model.StepPointsChart))
                StepPointsChart = model.StepPointsChart;
            if (PointsDataPageOffset != model.StepPointsPageOffset)
                PointsDataPageOffset = model.StepPointsPageOffset;
            if (PointsDataRowsPerPage != model.StepPointsRowsPerPage)
                PointsDataRowsPerPage = model.StepPointsRowsPerPage;
            if (PointsDataNumberOfRows != model.StepPointsNumberOfRows)
                PointsDataNumberOfRows = model.StepPointsNumberOfRows;
            if (StepPoints != model.RenderedStepPoints)
                StepPoints = model.RenderedStepPoints;
            if (!OptoProductModuleApi.OptoProductModuleApiConstants.DoubleEquals(ProgressValue, model.ProgressValue))
                ProgressValue = model.ProgressValue;
            if (SettingPointsInProgress != model.SettingPointsInProgress)
                SettingPointsInProgress = model.SettingPointsInProgress;
            // Assigning these flags here also calls the executor's IsAnalogTransitionChanged or
            // LinearExtrapolationChanged with the model's value, just as the setters do for any
            // change.
            if (IsAnalogTransition != model.IsAnalogTransition)
                IsAnalogTransition = model.IsAnalogTransition;
            if (IsLinearExtrapolation != model.IsLinearExtrapolation)
                IsLinearExtrapolation = model.IsLinearExtrapolation;
        }

        /// <summary>
        /// True only when the values differ by FloatEquals and the model allows range changes; e.g.
        /// actual 2, expected 5 and IsRangeChangeAllowed false gives false, so the field keeps 2.
        /// </summary>
        private bool IsChanged(float actual, float expected, TModel model)
        {
            return !OptoProductModuleApi.OptoProductModuleApiConstants.FloatEquals(actual, expected) &&
                   model.IsRangeChangeAllowed;
        }

        public string RangeMin
        {
            get { return _rangeMin.Representation; }
            set
            {
                // Text that does not parse under the current culture is dropped and nothing
                // changes.
                if (double.TryParse(value, out var result))
                {
                    // E.g. "0.12345" parses to 0.12345, rounds to 0.123, and is turned back into a
                    // current-culture string for the field.
                    var roundedValue = RoundAndConvertToFloatString(result);
                    
                    // The new minimum must stay strictly below the current maximum: with max 1.0,
                    // an input of 1.0 or 1.5 is ignored and the old value stays.
                    if (_rangeMax.Value <= Convert.ToSingle(roundedValue)) return;
                    // Nothing is written to the device when SetProperty reports no change; a NaN
                    // value is stored but is also not written.
                    if (!SetProperty(ref _rangeMin, roundedValue)) return;
                    if (float.IsNaN(_rangeMin.Value)) return;
                    
                    // The device write goes to SetWhenAvailable along with the field it concerns,
                    // and it carries the current IsValid() result.
                    SetWhenAvailable(_rangeMin, () =>
                    {
                        ViewExecutorModule.ChangeRangeMinInDeviceAsync(_rangeMin.Value, IsValid(), false);
                    });
                }
            }
        }

        /// <summary>
        /// Read-only view of the same minimum, without the parsing and checks that RangeMin
        /// applies.
        /// </summary>
        public string RangeMinState
        {
            get { return _rangeMin.Representation; }
        }

        /// <summary>
        /// Property name the validation rules use; its setter stores the text directly and skips
        /// the rounding, the max check and the device write.
        /// </summary>
        public string RangeMinText
        {
            get { return _rangeMin.Representation; }
            set => SetProperty(ref _rangeMin, value);
        }

        public string RangeMax
        {
            get { return _rangeMax.Representation; }
            set
            {
                if (double.TryParse(value, out var result))
                {
                    var roundedValue = RoundAndConvertToFloatString(result);
                    
                    // Mirror of the RangeMin check: the new maximum must be strictly above the
                    // current minimum, e.g. with min 2.0, inputs of 2.0 or 1.5 are ignored.
                    if (_rangeMin.Value >= Convert.ToDouble(roundedValue)) return;
                    if (!SetProperty(ref _rangeMax, roundedValue)) return;
                    if (float.IsNaN(_rangeMax.Value)) return;

                    SetWhenAvailable(_rangeMax, () =>
                    {
                        ViewExecutorModule.ChangeRangeMaxInDeviceAsync(_rangeMax.Value, IsValid(), false);
                    });
                }
            }
        }

        /// <summary>
        /// Rounds to three decimals using Math.Round's default midpoint-to-even rule.
        /// </summary>
        private static string RoundAndConvertToFloatString(double doubleVal)
        {
            var roundedValue = Math.Round(doubleVal, 3);
            
            return GeneralModuleUiConstants.DoubleStringToFloatString(roundedValue.ToString(CultureInfo.CurrentCulture));
        }

        public string RangeMaxState
        {
            get { return _rangeMax.Representation; }
        }

        public string RangeMaxText
        {
            get { return _rangeMax.Representation; }
            set => SetProperty(ref _rangeMax, value);
        }

        public float Minimum
        {
            get => _minimum;
            set => SetProperty(ref _minimum, value);
        }

        public float Maximum
        {
            get => _maximum;
            set => SetProperty(ref _maximum, value);
        }

        public bool IsAnalogTransition
        {
            get => _isAnalogTransition;
            set
            {
                // Equal values return before SetProperty, so the executor is told only about an
                // actual change.
                if (_isAnalogTransition == value) return;
                
                SetProperty(ref _isAnalogTransition, value);
                ViewExecutorModule.IsAnalogTransitionChanged(value);
            }
        }
        
        public bool IsLinearExtrapolation
        {
            get => _isLinearExtrapolation;
            set
            {
                // The executor is notified only when SetProperty reports a change.
                if (SetProperty(ref _isLinearExtrapolation, value))
                {
                    ViewExecutorModule.LinearExtrapolationChanged(value);
                }
            }
        }

        public void WriteValuesToDevice()
        {
            // Only the two range properties are checked here; if either fails its rule, nothing is
            // written.
            if (IsValid(nameof(RangeMaxText), nameof(RangeMinText)))
            {
                ViewExecutorModule.WriteValuesToDevice();
            }
        }

        public override void PostRegistration()
        {
            // Blocks the calling thread until the initial device read completes.
            ViewExecutorModule.GetValuesFromDevice().Wait();
        }
    }
}
