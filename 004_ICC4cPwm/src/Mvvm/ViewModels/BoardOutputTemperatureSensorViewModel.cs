/*
 * Binds the shared temperature-sensor behaviour to the board output sensor's executor and the
 * plain temperature model, adding nothing of its own.
 */
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Mvvm.ViewExecutors;

namespace ICC_4c_Pwm.Mvvm.ViewModels
{
    public class BoardOutputTemperatureSensorViewModel : AbstractTemperatureSensorViewModel<IBoardOutputTemperatureSensorViewExecutor, TemperatureSensorModel, BoardOutputTemperatureSensorViewModel>
    {
        public BoardOutputTemperatureSensorViewModel()
        {
        }
    }
}
