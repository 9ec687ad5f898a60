/*
 * Declares the board power temperature sensor view model as a closed form of the shared
 * temperature sensor base, with its own executor interface and TemperatureSensorModel; it adds no
 * members, so all behaviour is inherited.
 */
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using Prism.Commands;
using GeneralModuleUi.Dto;
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Mvvm.ViewExecutors;
using ICC_4c_Pwm.Resources;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using LiveCharts.Definitions.Charts;

namespace ICC_4c_Pwm.Mvvm.ViewModels
{
    public class BoardPowerTemperatureSensorViewModel : AbstractTemperatureSensorViewModel<
        IBoardPowerTemperatureSensorViewExecutor,
        TemperatureSensorModel,
        BoardPowerTemperatureSensorViewModel>
    {
    }
}
