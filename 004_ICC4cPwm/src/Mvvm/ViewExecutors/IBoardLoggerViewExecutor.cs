/*
 * Contract for the board logger widget's executor over BoardLoggerModel: synchronous setters, one
 * awaitable device read and a tuple-returning sampling-rate range.
 */
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using ICC_4c_Pwm.Mvvm.Models;
using ICC_4c_Pwm.Mvvm.ViewModels;
using System.Threading.Tasks;

namespace ICC_4c_Pwm.Mvvm.ViewExecutors
{
    public interface IBoardLoggerViewExecutor : IWidgetViewExecutor<BoardLoggerModel>
    {
        void SelectFilePath();
        void ChangeSampleFrequencyState(float sampleFrequencyValue);
        (float Minimum, float Maximum) GetMinMaxSamplingRate();
        Task ReadValuesFromDevice();
        /// <summary>
        /// All logger settings arrive together in one call as arguments.
        /// </summary>
        void StartLogger(LoggerRegister[] selectedRegisters, float sampleFrequency, int numberOfLoggedValues, string filePath);
    }
}
