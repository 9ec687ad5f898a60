/*
 * Concrete EEPROM read/write view model that binds the shared base to this device's executor and
 * model types and adds no members.
 */
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Mvvm.ViewExecutors;
using GeneralXprActuatorsModule.Mvvm.ViewModels;

namespace ICC_4c_Pwm.Mvvm.ViewModels
{
    public class XprEepromReadWriteViewModel : AbstarctXprEepromReadWriteViewModel<IXprEepromReadWriteViewExecutor, XprEepromReadWriteModel, XprEepromReadWriteViewModel>
    {
    }
}
