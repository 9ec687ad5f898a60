/*
 * Binds the shared lens EEPROM read/write view model to this module's executor and model types.
 */
using GeneralLensesModule.Mvvm.ViewModels;
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Mvvm.ViewExecutors;

namespace ICC_4c_Pwm.Mvvm.ViewModels
{
    public class LensEepromReadWriteViewModel : AbstractLensEepromReadWriteViewModel<ILensEepromReadWriteViewExecutor, LensEepromReadWriteModel, LensEepromReadWriteViewModel> { }
}
