/*
 * Lets the user pick a control mode as an integer, casts it to EIcc4cControlModeSystems and hands
 * it to the view executor in two ways. Each accepted change of SelectedMode is reported through
 * SelectedModeChanged, while the start command calls ChangeControlModeRegister with the current
 * selection. After registration the executor is asked to read values from the device, and models
 * coming back through OnViewExecutorChange set SelectedMode.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using ICC_4c_Pwm.Mvvm.Models.Lenses;
using ICC_4c_Pwm.Mvvm.Module.ViewModel.Rules;
using ICC_4c_Pwm.Mvvm.ViewExecutors.Lenses;
using Prism.Commands;
using ICC4cPwmSdk.Dtos;

namespace ICC_4c_Pwm.Mvvm.ViewModels.Lenses
{
    public class ControlModeViewModel : AbstractWidgetViewModel<IControlModeViewExecutor,
        ControlModeModel, ControlModeViewModel>
    {
        #region Commands

        public ICommand StartButtonCommand { get; set; }

        #endregion Commands

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlModeViewModel"/> class.
        /// </summary>
        public ControlModeViewModel()
        {
            StartButtonCommand = new DelegateCommand(() =>
            {
                ChangeControlModeRegisters();
            });
        }

        #endregion Constructors and Destructors

        #region Methods

        private void ChangeControlModeRegisters()
        {
            // The cast relies on the integer selection matching the enum's underlying values; no
            // range check is made here.
            ViewExecutorModule.ChangeControlModeRegister((EIcc4cControlModeSystems)_selectedMode);
        }

        #endregion Methods

        #region Framework

        private int _selectedMode;
        
        /// <summary>
        /// Gets or sets the selected control mode value.
        /// </summary>
        [TriggersGooey]
        public int SelectedMode
        {
            get
            {
                return _selectedMode;
            }
            set
            {
                // Only a change accepted by SetProperty (it returns true) notifies the executor,
                // so assigning the same mode again sends nothing.
                if (SetProperty(ref _selectedMode, value))
                {
                    ViewExecutorModule.SelectedModeChanged((EIcc4cControlModeSystems)_selectedMode);
                }
            }
        }

        #endregion Framework

        public override void PostRegistration()
        {
            ViewExecutorModule.GetValuesFromDevice();
        }

        /// <summary>
        /// Handles the view executor change.
        /// </summary>
        /// <param name="model">The model.</param>
        public override void OnViewExecutorChange(ControlModeModel model)
        {
            if (model == null)
            {
                return;
            }
            // Assigning through the property means a mode read from the device also passes through
            // SelectedModeChanged when it differs.
            SelectedMode = (int)model.SelectedMode;
        }
    }
}
