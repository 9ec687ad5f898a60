/*
 * State for the update utility widget: a path string, the electronic type, supported device names
 * and the chosen one, DFU devices and the chosen one, plus a flag for direct DFU updating and one
 * for whether an update is running. Context-menu actions go to AbstractWidgetModel through the
 * base constructor.
 */
using System.Collections.Generic;
using System.Windows;
using GeneralModuleUi.Mvvm.Module.Model;
using BelnoVia.Dto;

namespace BelnoVia.Mvvm.Models
{
    public class UpdateUtilityWidgetModel : AbstractWidgetModel
    {

        public UpdateUtilityWidgetModel(
            ActionButtonContextMenuItem[] actionList,
            bool isDfuDirectUpdating,
            string electronicType,
            string path,
            bool isUpdateNotInProgress,
            Visibility updateWarningMessageVisibility,
            List<string> supportedDevices,
            string selectedSupportedElectronic,
            DfuDevice selectedDfuDevice,
            List<DfuDevice> dfuDevices
        ) : base(actionList)
        {
            IsDfuDirectUpdating = isDfuDirectUpdating;
            ElectronicType = electronicType;
            Path = path;
            IsUpdateNotInProgress = isUpdateNotInProgress;
            UpdateWarningMessageVisibility = updateWarningMessageVisibility;
            SupportedDevices = supportedDevices;
            SelectedSupportedElectronic = selectedSupportedElectronic;
            SelectedDfuDevice = selectedDfuDevice;
            DfuDevices = dfuDevices;
        }
        
        public bool IsDfuDirectUpdating { get; set; }

        public string ElectronicType { get; set; }

        public string Path { get; set; }
        
        /// <summary>
        /// The name is negated: true means no update is in progress.
        /// </summary>
        public bool IsUpdateNotInProgress { get; set; }
        
        /// <summary>
        /// A WPF Visibility rather than a bool, so it can be applied directly to an element's
        /// Visibility.
        /// </summary>
        public Visibility UpdateWarningMessageVisibility { get; set; }
        
        /// <summary>
        /// A plain List, unlike the ObservableCollection in the recovery model, so changes to its
        /// items raise no collection notifications.
        /// </summary>
        public List<string> SupportedDevices { get; set; }
        
        public string SelectedSupportedElectronic { get; set; }
        
        public DfuDevice SelectedDfuDevice { get; set; }
        
        public List<DfuDevice> DfuDevices { get; set; }
    }
}
