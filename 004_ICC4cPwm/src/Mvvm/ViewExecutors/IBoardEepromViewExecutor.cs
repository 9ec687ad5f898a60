/*
 * View executor for the board EEPROM widget: device-value handling for BoardEepromModel, plus an
 * asynchronous write of an edited parameter collection.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Mvvm.Models;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    public interface IBoardEepromViewExecutor: IDeviceValuesWidgetViewExecutor<BoardEepromModel>
    {
        Task SetNewValues(ObservableCollection<EepromParameter> eepromPairs);

    }
}
