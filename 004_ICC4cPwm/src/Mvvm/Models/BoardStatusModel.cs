/*
 * Holds a board status widget's input voltage, input current and front-end voltage readings, a
 * front-end voltage value, MCU load and four per-channel device-detect flags.
 */
using GeneralModuleUi.Mvvm.Module.Model;

namespace ICC_4c_Pwm.Mvvm.Models
{
    public class BoardStatusModel : AbstractWidgetModel
    {
        public BoardStatusModel(ActionButtonContextMenuItem[] actionList, float readingInputVoltage,
            float readingInputCurrent, float readingFeVoltage, float frontEndVoltage, int mcuLoad)
                : base(actionList)
        {
            ReadingInputVoltage = readingInputVoltage;
            ReadingInputCurrent = readingInputCurrent;
            ReadingFeVoltage = readingFeVoltage;
            // Not a constructor parameter; each new instance starts with slider editing off.
            IsEditingSlidersEnabled = false;
            FrontEndVoltage = frontEndVoltage;
            McuLoad = mcuLoad;
        }

        public float ReadingInputVoltage { get; set; }

        public float ReadingInputCurrent { get; set; }

        public float ReadingFeVoltage { get; set; }

        public bool IsEditingSlidersEnabled { get; set; }

        public float FrontEndVoltage { get; set; }

        public int McuLoad { get; set; }

        /// <summary>
        /// The four detect flags are not set by the constructor and stay false until assigned.
        /// </summary>
        public bool DeviceDetectCh0 { get; set; }

        public bool DeviceDetectCh1 { get; set; }

        public bool DeviceDetectCh2 { get; set; }

        public bool DeviceDetectCh3 { get; set; }
    }
}
