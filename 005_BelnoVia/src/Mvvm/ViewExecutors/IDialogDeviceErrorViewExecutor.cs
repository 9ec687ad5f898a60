/*
 * Backs the device error dialog: returns the DeviceError entries for one electronic and clears
 * that electronic's error flags.
 */
using System.Collections.Generic;
using GeneralModuleUi.Mvvm.Platform;
using BelnoVia.Mvvm.Models;
using EvmeVo.Dtos;
using OptoProductModuleApi.Dtos;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public interface IDialogDeviceErrorViewExecutor : IViewExecutor<DialogDeviceErrorModel>
    {
        List<DeviceError> GetErrorList(ElectronicItemState electronic);

        void ClearErrorFlags(ElectronicItemState electronic);
    }
}
