using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Mvvm.Models;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    /// <summary>
    /// The three sensors share one model, but each has its own interface, so each sensor view can
    /// be resolved on its own.
    /// </summary>
    public interface IBoardOutputTemperatureSensorViewExecutor : IAbstractTemperatureSensorViewExecutor<TemperatureSensorModel>
    {
    }

    public interface IBoardPowerTemperatureSensorViewExecutor : IAbstractTemperatureSensorViewExecutor<TemperatureSensorModel>
    {
    }

    public interface IDeviceTemperatureSensorViewExecutor : IAbstractTemperatureSensorViewExecutor<TemperatureSensorModel>
    {
    }

    /// <summary>
    /// Same split for the EEPROMs, each with its own model.
    /// </summary>
    public interface ILensEepromReadWriteViewExecutor : IGeneralEepromReadWriteViewExecutor<LensEepromReadWriteModel>
    {
    }

    public interface IXprEepromReadWriteViewExecutor : IGeneralEepromReadWriteViewExecutor<XprEepromReadWriteModel>
    {
    }
}
