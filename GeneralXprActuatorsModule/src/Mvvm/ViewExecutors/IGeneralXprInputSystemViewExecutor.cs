using GeneralModuleUi.Mvvm.Module.ViewExecutor;

namespace GeneralXprActuatorsModule.Mvvm.ViewExecutors
{
    public interface IGeneralXprInputSystemViewExecutor<TModel> : IWidgetViewExecutor<TModel>
    {
        void GetValuesFromDevice();

        /// <summary>
        /// Takes the waveform the user set and redraws it; a running waveform is sent again.
        /// </summary>
        void ChangeWaveform(float displacement, int frequency, string waveformType, bool isAxis0Running, bool isAxis1Running);

        void ToggleWaveform(bool isRunning);

        void SetSingleChannel();
    }
}
