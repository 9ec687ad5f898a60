/*
 * Drives an analog-input widget that switches between a current transition child view model and a
 * focal-power transition child view model, and shows the latest analog-in reading. The container
 * injects both children. PostConstructor attaches the children's models to this widget's model
 * before the base setup runs. PostRegistration then registers the children, selects Current and
 * blocks until device values are read. Setting SelectedOption updates the IsCurrent/IsFocalPower
 * flags and notifies the executor on a real change, while OnViewExecutorChange copies the reading
 * and unit back from the model. Write, range and channel calls go to the child for the selected
 * unit or to both children.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;
using ICC_4c_Pwm.Resources;
using ICC4cPwmSdk.Dtos;
using Prism.Commands;
using Unity;

namespace ICC_4c_Pwm.Mvvm.ViewModels.Lenses
{
    /// <summary>
    /// The children are reached only through the two injected properties, so every forwarding call
    /// needs the container to have filled them first.
    /// </summary>
    public class InputSystemAnalogInputViewModel
        : AbstractWidgetRealTimeSliderViewModel<IInputSystemAnalogInputViewExecutor, InputSystemAnalogInputModel, InputSystemAnalogInputViewModel>
    {
        [Dependency] public InputSystemAnalogTransitionCurrentViewModel InputSystemAnalogTransitionCurrentViewModel { get; set; }

        [Dependency] public InputSystemAnalogTransitionFocalPowerViewModel InputSystemAnalogTransitionFocalPowerViewModel { get; set; }

        /// <summary>
        /// Only the child for the selected unit writes; if SelectedOption holds neither Current nor
        /// FocalPower, nothing is written.
        /// </summary>
        public void WriteValuesToDevice()
        {
            if (SelectedOption == (int)EICC4cPwmUnitType.Current)
            {
                InputSystemAnalogTransitionCurrentViewModel.WriteValuesToDevice();
            }

            if (SelectedOption == (int)EICC4cPwmUnitType.FocalPower)
            {
                InputSystemAnalogTransitionFocalPowerViewModel.WriteValuesToDevice();
            }
        }

        /// <summary>
        /// Pairs each view model with its model: this widget with itself, then each child with the
        /// model property attached in PostConstructor, so those entries return the children's
        /// models only after PostConstructor has run.
        /// </summary>
        protected override IList<(Func<InputSystemAnalogInputViewModel, IWidgetViewModel> view,
            Func<InputSystemAnalogInputModel, AbstractWidgetModel> model)> ViewModelsFunctionEventList
            => new List<(Func<InputSystemAnalogInputViewModel, IWidgetViewModel> view,
                Func<InputSystemAnalogInputModel, AbstractWidgetModel> model)>
            {
                (a => a, a => a),
                (a => a.InputSystemAnalogTransitionFocalPowerViewModel,
                    a => a.InputSystemAnalogTransitionFocalPowerModel),
                (a => a.InputSystemAnalogTransitionCurrentViewModel, a => a.InputSystemAnalogTransitionCurrentModel)
            };


        /// <summary>
        /// The container has post-constructed each child's executor and then the child view model,
        /// which sets up the child's model; only then is the child model attached to this model.
        /// base.PostConstructor runs last, so the children's models are already in place when it
        /// runs.
        /// </summary>
        public override void PostConstructor()
        {
            // Each cast throws InvalidCastException if the executor's model is of another type.
            InputSystemAnalogInputModel InputSystemAnalogInputModel = (InputSystemAnalogInputModel)ViewExecutorPlatform.MvvmModel;

            InputSystemAnalogInputModel.InputSystemAnalogTransitionFocalPowerModel =
                (InputSystemAnalogTransitionFocalPowerModel)InputSystemAnalogTransitionFocalPowerViewModel.ViewExecutorPlatform.MvvmModel;

            InputSystemAnalogInputModel.InputSystemAnalogTransitionCurrentModel =
                (InputSystemAnalogTransitionCurrentModel)InputSystemAnalogTransitionCurrentViewModel.ViewExecutorPlatform.MvvmModel;

            base.PostConstructor();
        }

        public override void PostRegistration()
        {
            // The current child is registered unconditionally; the focal-power child only inside
            // the check below.
            InputSystemAnalogTransitionCurrentViewModel.PostRegistration();

            // Focal power is enabled and its child registered unless IsUnknownDevice and IsXpr
            // both return true; otherwise IsFocalPowerEnabled stays false.
            if (!ViewExecutorModule.IsUnknownDevice() || !ViewExecutorModule.IsXpr())
            {
                IsFocalPowerEnabled = true;
                InputSystemAnalogTransitionFocalPowerViewModel.PostRegistration();
            }

            // Going through SetSelectedUnitType refreshes the visibility flags even when Current
            // is already stored, and calls SelectionChanged only when the stored value actually
            // changes.
            SetSelectedUnitType((int)EICC4cPwmUnitType.Current);
            // Blocks the calling thread until the device read completes.
            ViewExecutorModule.GetValuesFromDevice().Wait();
        }

        public override void PostCloseWidget()
        {
            // Close and reopen reach the focal-power child only when IsUnknownDevice returns
            // false.
            InputSystemAnalogTransitionCurrentViewModel.PostCloseWidget();

            if (!ViewExecutorModule.IsUnknownDevice())
            {
                InputSystemAnalogTransitionFocalPowerViewModel.PostCloseWidget();
            }
        }

        public override void PostReopenWidget()
        {
            InputSystemAnalogTransitionCurrentViewModel.PostReopenWidget();

            if (!ViewExecutorModule.IsUnknownDevice())
            {
                InputSystemAnalogTransitionFocalPowerViewModel.PostReopenWidget();
            }
        }

        public InputSystemAnalogInputViewModel()
        {
            RefreshAnalogInCommand = new DelegateCommand(RefreshAnalogIn);
        }

        #region Fields

        /// <summary>
        /// Compared with a tolerance in OnViewExecutorChange, so it lags the model by less than
        /// 0.0001.
        /// </summary>
        private float _readingAnalogIn;
        private bool _isFocalPowerEnabled;
        /// <summary>
        /// Holds the int value of EICC4cPwmUnitType.
        /// </summary>
        private int _selectedOption;
        private bool _isCurrent;
        private bool _isFocalPower;

        #endregion //Fields

        #region Methods

        private void RefreshAnalogIn()
        {
            ViewExecutorModule.RefreshAnalogIn();
        }

        #endregion //Methods

        #region Properties

        public ICommand RefreshAnalogInCommand { get; set; }

        #endregion //Properties

        public override void OnViewExecutorChange(InputSystemAnalogInputModel model)
        {
            if (model == null)
            {
                return;
            }

            // The tolerance skips notifications for tiny float drift: a stored 2.5 against a model
            // value of 2.50005 differs by 0.00005, so nothing is set.
            if (Math.Abs(_readingAnalogIn - model.ReadingAnalogIn) > 0.0001)
            {
                ReadingAnalogIn = model.ReadingAnalogIn;
            }


            if (SelectedOption != (int)model.SelectedUnitType)
            {
                // Assigning through the property runs SetSelectedUnitType, which refreshes
                // visibility and reports the new unit to the executor.
                SelectedOption = (int)model.SelectedUnitType;
            }
        }

        public void SetMinAndMaxCurrent(double minCurrent, double maxCurrent)
        {
            InputSystemAnalogTransitionCurrentViewModel.SetMinAndMaxCurrent(minCurrent, maxCurrent);
        }

        public void SetMinAndMaxFocalPower(double minimum, double maximum)
        {
            InputSystemAnalogTransitionFocalPowerViewModel.SetMinMaxDiopter(minimum, maximum);
        }

        public int SelectedOption
        {
            get => _selectedOption;
            set => SetSelectedUnitType(value);
        }

        private void SetSelectedUnitType(int value)
        {
            // SetProperty's result marks a real change, so the executor hears only changes while
            // visibility is refreshed on every call.
            bool hasOptionChanged = SetProperty(ref _selectedOption, value);

            // Values other than Current and FocalPower leave IsCurrent and IsFocalPower as they
            // were.
            switch ((EICC4cPwmUnitType)_selectedOption)
            {
                case EICC4cPwmUnitType.Current:
                    SetVisibility(true, false);
                    break;
                case EICC4cPwmUnitType.FocalPower:
                    SetVisibility(false, true);
                    break;
            }

            if (hasOptionChanged)
            {
                ViewExecutorModule.SelectionChanged((EICC4cPwmUnitType)_selectedOption);
            }
        }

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
        /// After a Current or FocalPower selection exactly one of the two flags is true.
        /// </summary>
        private void SetVisibility(bool isCurrent, bool isFocalPower)
        {
            IsCurrent = isCurrent;
            IsFocalPower = isFocalPower;
        }

        public bool IsFocalPowerEnabled
        {
            get => _isFocalPowerEnabled;
            set => SetProperty(ref _isFocalPowerEnabled, value);
        }

        public float ReadingAnalogIn
        {
            get => _readingAnalogIn;
            set => SetProperty(ref _readingAnalogIn, value);
        }

        /// <summary>
        /// The channel goes to both children and to this widget's executor, whichever unit is
        /// selected.
        /// </summary>
        public void SetChannel(EIcc4CInputSystemChannel channel)
        {
            InputSystemAnalogTransitionCurrentViewModel.SetChannel(channel);
            InputSystemAnalogTransitionFocalPowerViewModel.SetChannel(channel);
            ViewExecutorModule.SetChannel(channel);
        }
    }
}
