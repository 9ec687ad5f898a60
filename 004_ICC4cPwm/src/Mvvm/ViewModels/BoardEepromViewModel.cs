/*
 * Edits a list of EEPROM parameters. Values are requested from the device on registration. The
 * model's list is shown and mirrored into the view model whenever its elements differ.
 * SetToDeviceCommand sends the currently bound collection back, and a progress flag follows the
 * model.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Mvvm.ViewExecutors;
using Prism.Commands;

namespace ICC_4c_Pwm.Mvvm.ViewModels
{
    public class BoardEepromViewModel : AbstractWidgetViewModel<IBoardEepromViewExecutor, BoardEepromModel,
        BoardEepromViewModel>
    {
        public ICommand SetToDeviceCommand { get; set; }
        private bool _isProgressVisible;
        private ObservableCollection<EepromParameter> _eepromPairs = new ObservableCollection<EepromParameter>();

        public BoardEepromViewModel()
        {
            // The lambda reads the field when the command runs, so it sends whichever collection
            // is bound at that moment. After a model update, that collection is the model's own
            // instance, assigned in OnViewExecutorChange.
            SetToDeviceCommand = new DelegateCommand(() => ViewExecutorModule.SetNewValues(_eepromPairs));
        }

        public ObservableCollection<EepromParameter> EepromPairs
        {
            get => _eepromPairs;
            set => SetProperty(ref _eepromPairs, value);
        }

        public override void OnViewExecutorChange(BoardEepromModel model)
        {
            if (model == null) return;
            // Element-wise comparison through SequenceEqual means the whole collection is replaced
            // only when its contents differ. This avoids rebinding the list on unchanged updates.
            if (!EepromPairs.SequenceEqual(model.EepromPairs))
            {
                EepromPairs = model.EepromPairs;
            }
            if (IsProgressVisible != model.IsProgressVisible)
            {
                IsProgressVisible = model.IsProgressVisible;
            }
        }

        public override void PostRegistration()
        {
            ViewExecutorModule.GetValuesFromDevice();
        }

        public bool IsProgressVisible
        {
            get => _isProgressVisible;
            set => SetProperty(ref _isProgressVisible, value);
        }
    }
}
