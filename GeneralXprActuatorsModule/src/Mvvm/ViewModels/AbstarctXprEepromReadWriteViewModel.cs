using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using GeneralXprActuatorsModule.Mvvm.Models;

namespace GeneralXprActuatorsModule.Mvvm.ViewModels
{
    /// <summary>
    /// The EEPROM table of an XPR actuator.
    /// </summary>
    public abstract class AbstarctXprEepromReadWriteViewModel<TViewExecutor, TModel, TViewModel> :
        AbstractEepromReadWriteViewModel<TViewExecutor, TModel, TViewModel>
        where TViewExecutor : IGeneralEepromReadWriteViewExecutor<TModel>
        where TModel : AbstractXprEepromReadWriteModel
        where TViewModel : AbstarctXprEepromReadWriteViewModel<TViewExecutor, TModel, TViewModel>
    {
    }
}
