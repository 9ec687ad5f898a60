/*
 * Recovery widget state: the DFU devices found, the chosen one, whether recovery can be started,
 * and the electronic type, with context-menu actions handed to AbstractWidgetModel. DfuDevices is
 * an ObservableCollection, so a bound list follows additions and removals made to it.
 */
using System.Collections.ObjectModel;
using GeneralModuleUi.Mvvm.Module.Model;
using BelnoVia.Dto;

namespace BelnoVia.Mvvm.Models
{
    public class RecoveryWidgetModel: AbstractWidgetModel
    {
        public RecoveryWidgetModel(
            ActionButtonContextMenuItem[] actionList,
            ObservableCollection<DfuDevice> dfuDevices, 
            DfuDevice selectedDfuDevice, 
            bool recoverEnabled, 
            string electronicType) : base(actionList)
        {
            DfuDevices = dfuDevices;
            SelectedDfuDevice = selectedDfuDevice;
            RecoverEnabled = recoverEnabled;
            ElectronicType = electronicType;
        }

        public ObservableCollection<DfuDevice> DfuDevices { get; set; }
        public DfuDevice SelectedDfuDevice { get; set; }
        public bool RecoverEnabled { get; set; }
        public string ElectronicType { get; set; }
    }
}
