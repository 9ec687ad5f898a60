/*
 * Recovery widget executor contract over RecoveryWidgetModel: list electronic types, switch the
 * selected one, load DFU devices and recover the chosen DfuDevice.
 */
using System.Collections.Generic;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using BelnoVia.Dto;
using BelnoVia.Mvvm.Models;

namespace BelnoVia.Mvvm.ViewExecutors
{
    public interface IRecoveryWidgetViewExecutor : IWidgetViewExecutor<RecoveryWidgetModel>
    {
        void ChangeElectronicType(string electronicType);

        void LoadDfuDevices();

        void RecoverDevice(DfuDevice selectedDfuDevice);

        List<string> GetElectronicTypes();
    }
}
