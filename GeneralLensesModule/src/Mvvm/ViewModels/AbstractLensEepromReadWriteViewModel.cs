using GeneralLensesModule.Mvvm.Models;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using GeneralModuleUi.Mvvm.Module.ViewModel;

namespace GeneralLensesModule.Mvvm.ViewModels
{
    /// <summary>
    /// The EEPROM table of a lens.
    /// </summary>
    public abstract class AbstractLensEepromReadWriteViewModel<TViewExecutor, TModel, TViewModel> :
        AbstractEepromReadWriteViewModel<TViewExecutor, TModel, TViewModel>
        where TViewExecutor : IGeneralEepromReadWriteViewExecutor<TModel>
        where TModel : AbstractLensEepromReadWriteModel
        where TViewModel : AbstractLensEepromReadWriteViewModel<TViewExecutor, TModel, TViewModel>
    {
    }
}
