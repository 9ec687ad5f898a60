/*
 * Edits an input conditioning offset and scale, each held in a FloatDataModel that keeps both a
 * text representation and a float value. Offset and Scale push to the device through
 * ChangeValueInDeviceAsync via SetWhenAvailable, OffsetState and ScaleState record the value in
 * executor state via SetPropertyIfStable, and OffsetText and ScaleText only update the shown
 * value. Losing focus on a field stores it in state and then sends it to the device. The write
 * command sends both values together, only when validation passes. OnViewExecutorChange copies
 * model values back into the text properties and the real-time flag.
 */
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;
using Prism.Commands;
using System.Windows.Input;
using System.Globalization;
using GeneralModuleUi;
using ICC_4c_Pwm.Resources;
using ICC_4c_Pwm.Mvvm.Module.ViewModel.Rules;

namespace ICC_4c_Pwm.Mvvm.ViewModels.Lenses
{
    public class InputConditioningOffsetAndScaleViewModel :
        GeneralModuleUi.Mvvm.Module.ViewModel.AbstractWidgetRealTimeSliderViewModel<IInputConditioningOffsetAndScaleViewExecutor, InputConditioningOffsetAndScaleModel, InputConditioningOffsetAndScaleViewModel>
    {
        #region Fields

        /// <summary>
        /// Mirrors IsRealTimeInputEnabled and is passed with every per-field device write.
        /// </summary>
        private bool _isRealTimeInputEnabled;

        #endregion Fields

            #region Commands

        public ICommand SetValuesToDeviceCommand { get;}

        public ICommand OffsetFocusLostCommand { get; }

        public ICommand ScaleFocusLostCommand { get; }
        #endregion Commands

        #region Fields

        /// <summary>
        /// The defaults of 0 and 1 are what the fields show until OnViewExecutorChange brings in
        /// model values.
        /// </summary>
        private GeneralModuleUi.Dto.FloatDataModel _offset = new GeneralModuleUi.Dto.FloatDataModel(0.0f);
        private GeneralModuleUi.Dto.FloatDataModel _scale = new GeneralModuleUi.Dto.FloatDataModel(1.0f);
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InputConditioningOffsetAndScaleViewModel"/> class.
        /// </summary>
        public InputConditioningOffsetAndScaleViewModel()
        {
            OffsetFocusLostCommand = new DelegateCommand(OffsetFocusLost);
            ScaleFocusLostCommand = new DelegateCommand(ScaleFocusLost);
            SetValuesToDeviceCommand = new DelegateCommand(WriteValuesToDevice);
        }

        private void ScaleFocusLost()
        {
            // State is updated before the device write, and the validity result is handed over as
            // an argument rather than blocking the call, so an out-of-range scale still reaches
            // the executor together with a false flag.
            ViewExecutorModule.ChangeValueInState(EInputConditioningOffsetAndScaling.Scale, _scale.Value);
            ViewExecutorModule.ChangeValueInDeviceAsync(EInputConditioningOffsetAndScaling.Scale, _scale.Value, _isRealTimeInputEnabled, IsValid());
        }

        private void OffsetFocusLost()
        {
            ViewExecutorModule.ChangeValueInState(EInputConditioningOffsetAndScaling.Offset, _offset.Value);
            ViewExecutorModule.ChangeValueInDeviceAsync(EInputConditioningOffsetAndScaling.Offset, _offset.Value, _isRealTimeInputEnabled, IsValid());
        }
        #endregion Constructors and Destructors

        #region Methods

        public void WriteValuesToDevice()
        {
            // Unlike the focus-lost and live-edit paths, this one sends nothing at all if either
            // field fails its rule.
            if (IsValid())
            {
                ViewExecutorModule.SetValues(_offset.Value, _scale.Value);
            }
        }

        public override void PostRegistration()
        {
            ViewExecutorModule.GetValuesFromDevice();
        }

        protected override void AddValidationRules()
        {
            // Offset must lie in -1.0 to 1.0 and scale in -10.0 to 10.0; both rules are keyed on
            // the Text property names, which is what IsValid checks.
            Rules.AddRange(nameof(OffsetText), Localization.InputConditioning_OffsetAndScale_Offset, -1.0, 1.0,
                x => x._offset.Value);
            Rules.AddRange(nameof(ScaleText), Localization.InputConditioning_OffsetAndScale_Scale, -10.0, 10.0,
                x => x._scale.Value);
        }

        private bool IsValid()
        {
            // True only when both rules pass; for example offset 0.5 with scale 12 fails because
            // 12 is outside -10 to 10.
            return IsValid(nameof(OffsetText), nameof(ScaleText));
        }
        #endregion Methods

        #region Framework

        /// <summary>
        /// Gets or sets a value indicating whether the real time input is enabled.
        /// </summary>
        public bool IsRealTimeInputEnabled
        {
            get
            {
                return _isRealTimeInputEnabled;
            }
            set
            {
                // The executor model's flag is set even when SetProperty reports no change.
                SetProperty(ref _isRealTimeInputEnabled, value);
                ViewExecutorModule.Model.IsRealTimeInputEnabled = value;
            }
        }


        /// <summary>
        /// Gets or sets the offset value text.
        /// </summary>
        public string OffsetText
        {
            get
            {
                return _offset.Representation;
            }
            set
            {
                // Stores and notifies only; no state or device write follows.
                SetProperty(ref _offset, value);
            }
        }

        /// <summary>
        /// Gets or sets the offset value.
        /// </summary>
        [TriggersGooey]
        public string Offset
        {
            get
            {
                return _offset.Representation;
            }
            set
            {
                // A NaN value is still stored and shown but is not sent to the device.
                if (SetProperty(ref _offset, value) && !System.Single.IsNaN(_offset.Value))
                {
                    SetWhenAvailable(_offset, () =>
                    {
                        ViewExecutorModule.ChangeValueInDeviceAsync(EInputConditioningOffsetAndScaling.Offset, _offset.Value, _isRealTimeInputEnabled, IsValid());
                    });
                }
            }
        }

        public string OffsetState
        {
            get
            {
                return _offset.Representation;
            }
            set
            {
                // The state write uses the offset already held in _offset.
                SetPropertyIfStable(_offset, () =>
                {
                    ViewExecutorModule.ChangeValueInState(EInputConditioningOffsetAndScaling.Offset, _offset.Value);
                });
            }
        }

        /// <summary>
        /// Gets or sets the scale value text.
        /// </summary>
        public string ScaleText
        {
            get
            {
                return _scale.Representation;
            }
            set
            {
                SetProperty(ref _scale, value);
            }
        }

        /// <summary>
        /// Gets or sets the scale value.
        /// </summary>
        [TriggersGooey]
        public string Scale
        {
            get
            {
                return _scale.Representation;
            }
            set
            {
                if (SetProperty(ref _scale, value) && !System.Single.IsNaN(_scale.Value))
                {
                    SetWhenAvailable(_scale, () =>
                    {
                        // Same device path as Offset, with the scale value and its own enum
                        // member.
                        ViewExecutorModule.ChangeValueInDeviceAsync(EInputConditioningOffsetAndScaling.Scale, _scale.Value, _isRealTimeInputEnabled, IsValid());
                    });
                }
            }
        }

        public string ScaleState
        {
            get
            {
                return _scale.Representation;
            }
            set
            {
                // The state write uses the scale already held in _scale.
                SetPropertyIfStable(_scale, () =>
                {
                    ViewExecutorModule.ChangeValueInState(EInputConditioningOffsetAndScaling.Scale, _scale.Value);
                });
            }
        }
        #endregion Framework
        /// <summary>
        /// Handles the view executor change.
        /// </summary>
        /// <param name="model">The model.</param>
        public override void OnViewExecutorChange(InputConditioningOffsetAndScaleModel model)
        {
            if (model == null)
            {
                return;
            }

            // Differences of 0.0001 or less are ignored, so a model offset of 0.50004 against a
            // shown 0.5 leaves the user's text as it is.
            if (System.Math.Abs(_offset.Value - model.Offset) > 0.0001)
            {
                // Current culture keeps the decimal separator consistent with what the user types;
                // the text property shows the value read without writing it back.
                OffsetText = model.Offset.ToString(CultureInfo.CurrentCulture);
            }

            if (System.Math.Abs(_scale.Value - model.Scale) > 0.0001)
            {
                ScaleText = model.Scale.ToString(CultureInfo.CurrentCulture);
            }

            // Only a real change is forwarded, which also avoids writing the same flag back into
            // the executor's model.
            if (_isRealTimeInputEnabled != model.IsRealTimeInputEnabled)
            {
                IsRealTimeInputEnabled = model.IsRealTimeInputEnabled;
            }
            
        }
    }
}
