/*
 * Holds a board logger widget's state: output file path, sample frequency, running flag and
 * progress. The constructor takes all four and forwards the action list to the base widget model.
 */
using GeneralModuleUi.Mvvm.Module.Model;

namespace ICC_4c_Pwm.Mvvm.Models
{
    public class BoardLoggerModel : AbstractWidgetModel
    {
        public BoardLoggerModel(ActionButtonContextMenuItem[] actionList, string filePath,
            float sampleFrequency, bool isLoggerRunning, double progress) : base(actionList)
        {
            FilePath = filePath;
            SampleFrequency = sampleFrequency;
            IsLoggerRunning = isLoggerRunning;
            Progress = progress;
        }

        public string FilePath { get; set; }

        public float SampleFrequency { get; set; }

        public bool IsLoggerRunning { get; set; }

        public double Progress { get; set; }
    }
}
