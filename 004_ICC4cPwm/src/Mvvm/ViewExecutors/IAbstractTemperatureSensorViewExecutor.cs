/*
 * Contract for temperature sensor widgets: periodic model updates, plus commands that request and
 * set the temperature threshold.
 */
using GeneralModuleUi.Mvvm.Module.ViewExecutor;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    public interface IAbstractTemperatureSensorViewExecutor<TModel> :
        IPeriodicModelUpdateWidgetViewExecutor<TModel>
    {
        void GetTemperatureThreshold();
        void SetTemperatureThreshold(double temperatureThreshold);
        
    }
}
