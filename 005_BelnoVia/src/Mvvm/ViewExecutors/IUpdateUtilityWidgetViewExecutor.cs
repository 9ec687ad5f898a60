/*
 * Firmware update widget executor contract over UpdateUtilityWidgetModel: setters for the
 * electronic type, selected electronic and DFU device, file browsing, a driver check and the
 * update call itself.
 */
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using BelnoVia.Dto;
using BelnoVia.Mvvm.Models;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public interface IUpdateUtilityWidgetViewExecutor : IWidgetViewExecutor<UpdateUtilityWidgetModel>
    {
        void UpdateFirmware();

        void BrowseFiles();

        void SetElectronicType(ElectronicType electronicType);

        void SetSelectedElectronic(string value);

        void SetSelectedDfuDevice(DfuDevice value);

        /// <summary>
        /// Answers with a bool, so the driver check can be tested before an update is started.
        /// </summary>
        bool CheckDriverAvailable();
    }
}
