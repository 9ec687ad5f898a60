/*
 * Adds external trigger selection to the shared input-system view model. The user sets a flag,
 * IsExternalTrigger, and an index into TriggerTypes, where 0 means transition and 1 means frame. A
 * change to either goes through SetExternalTriggerType, which turns the pair into an
 * EExternalTriggerType for the executor. OnViewExecutorChange maps the model's trigger type back
 * onto the flag and the index.
 */
using System.Collections.Generic;
using ICC4cPwmSdk.Device;
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Mvvm.ViewExecutors;
using GeneralXprActuatorsModule.Mvvm.ViewModels;
using static ICC_4c_Pwm.Resources.Localization;

namespace ICC_4c_Pwm.Mvvm.ViewModels
{
    public class XprInputSignalViewModel : AbstractXprInputSystemViewModel<IXprInputSignalViewExecutor, XprInputSignalModel, XprInputSignalViewModel>
    {
        /// <summary>
        /// The order matters: index 0 must stay the transition entry and index 1 the frame entry,
        /// to match the numbers used in SetExternalTriggerType and OnViewExecutorChange.
        /// </summary>
        private List<string> _triggerTypes = new List<string> { ExternalTrigger_TransitionTrigger, ExternalTrigger_FrameTrigger };
        private int _selectedTriggerType;
        private bool _isExternalTrigger;

        public List<string> TriggerTypes
        {
            get => _triggerTypes;
            set => SetProperty(ref _triggerTypes, value);
        }

        public override void OnViewExecutorChange(XprInputSignalModel model)
        {
            base.OnViewExecutorChange(model);

            switch (model.SelectedTriggerType)
            {
                // None clears only the flag and leaves the index as it was, so turning the flag
                // back on restores the earlier choice.
                case EExternalTriggerType.None:
                    IsExternalTrigger = false;
                    break;
                case EExternalTriggerType.Transition:
                    IsExternalTrigger = true;
                    SelectedTriggerType = 0;
                    break;
                case EExternalTriggerType.Frame:
                    // The flag is set before the index. Going from off at index 0 to Frame, the
                    // flag setter first sends Transition, then the index change sends Frame.
                    IsExternalTrigger = true;
                    SelectedTriggerType = 1;
                    break;
                default: 
                    break;
            }
        }

        public int SelectedTriggerType
        {
            get => _selectedTriggerType; 
            set
            {
                if (SetProperty(ref _selectedTriggerType, value))
                {
                    SetExternalTriggerType();
                }
            }
        }

        private void SetExternalTriggerType()
        {
            if (!IsExternalTrigger)
            {
                ViewExecutorModule.SetSelectedTriggerType(EExternalTriggerType.None);
                return;
            }
            
            // An index other than 0 or 1 sends nothing.
            if (_selectedTriggerType == 0)
            {
                ViewExecutorModule.SetSelectedTriggerType(EExternalTriggerType.Transition);
            }

            if (_selectedTriggerType == 1)
            {
                ViewExecutorModule.SetSelectedTriggerType(EExternalTriggerType.Frame);
            }
        }

        public bool IsExternalTrigger
        {
            get => _isExternalTrigger;
            set
            {
                if (SetProperty(ref _isExternalTrigger, value))
                {
                    SetExternalTriggerType();   
                }
            }
        }
    }
}
