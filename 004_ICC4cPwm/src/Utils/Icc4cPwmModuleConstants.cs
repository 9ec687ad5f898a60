/*
 * Holds shared constants for the module: a status interval, CSV extension, filter and default file
 * names, step sizes, and a nested Limits class of minimum and maximum bounds. It also holds a list
 * of unknown device types and a few mutable static strings.
 */
using ICC_4c_Pwm.Device.Dtos;
using ICC_4c_Pwm.Resources;
using OptoProductModuleApi.Dtos;
using System.Collections.Generic;

namespace ICC_4c_Pwm.Utils
{
    public class Icc4cPwmModuleConstants
    {
        public const int BoardStatusInterval = 1000;

        public const string CsvExtension = ".csv";

        /// <summary>
        /// ImportExportManager passes its own filter strings rather than this one.
        /// </summary>
        public const string CsvFilter = "CSV-files (.csv)|*.csv";

        public const string LoggerDefaultFileName = "LoggerExport.csv";

        public const string ExportedVector = "ExportedVector";

        public const float DiopterStepSize = 0.001f;

        public const float CurrentStepSize2000 = 0.25374755f;

        public const float CurrentStepSize500 = 0.0649292f;

        public const float CurrentStepSizeEcc = 0.0832f;

        /// <summary>
        /// Most bounds come in Min/Max pairs. Some have only one side, such as AmplitudeMin and
        /// DutyCyclePulseMin.
        /// </summary>
        public static class Limits
        {
            public const double MinTemperatureThreshold = -20;
            public const double MaxTemperatureThreshold = 120;
            public const double CurrentMax = 250;
            public const double CurrentMin = -250;
            public const double OutputCurrentMin = 0;
            public const double OutputCurrentMax = 2078.714;
            public const double FocalPowerMax = 10;
            public const double FocalPowerMin = -10;
            public const double AmplitudeMin = 0;
            public const double FrequencyMin = 0;
            public const double FrequencyMax = 1000;
            public const double PhaseDelayMin = 0;
            public const double PhaseDelayMax = 360;
            public const double ScaleMin = -10;
            public const double ScaleMax = 10;
            public const double OffsetMin = -1;
            public const double OffsetMax = 1;
            public const double FrontEndVoltageMax = 18;
            public const double FrontEndVoltageMin = 7;
            public const double DefaultMinOperatingTemperature = -20.0;
            public const double DefaultMaxDamageTemperature = 65.0;
            public const double LoggerMinimumNumberOfPoints = 0;
            public const double LoggerMaximumNumberOfPoints = 5000;
            public const double DutyCycleMax = 100;
            public const double DutyCycleMin = 0;
            public const double StaircaseMin = 0;
            public const double StaircaseMax = 100;
            /// <summary>
            /// This lower bound is negative, while DutyCycleMin and StaircaseMin are zero.
            /// </summary>
            public const double DutyCycleStaircaseMin = -100;
            public const double DutyCyclePulseMin = 0;
            public const int MaximumNumberOfAnalogPoints = 10;
            public const float MinimumVoltage = 0;
            public const float MaximumVoltage = 10;
            /// <summary>
            /// This is a static field rather than a const. It is read at run time, not compiled
            /// into callers, and it can be reassigned.
            /// </summary>
            public static int MinimumNumberOfAnalogPoints = 2;
            public const double AverageLimitPeriodMin = 0;
            public const double AverageLimitPeriodMax = 10;
            public const double AverageLimitSumMin = 0;
            public const double AverageLimitSumMax = 700;
            public const double CooldownPeriodMin = 0;
            public const double CooldownPeriodMax = 600;
            public const int MaximumNumberOfCustomWaveformPoints = 100;
            public const int VpuMaximumNumberOfPoints = 850;
        }

        /// <summary>
        /// Each entry pairs a localized name with two numbers. The first entry uses 0.0 for both,
        /// and the other two are symmetric around zero. Being readonly fixes only the reference, so
        /// the list's contents can still change.
        /// </summary>
        public static readonly List<UnknownDeviceType> UnknownDeviceTypes = new List<UnknownDeviceType>
        {
            new UnknownDeviceType(Localization.UnknownDevice, 0.0, 0.0),
            new UnknownDeviceType(Localization.El310, -120.0, 120.0),
            new UnknownDeviceType(Localization.XPR9, -200.0, 200.0)
        };

        /// <summary>
        /// Unlike the consts above, this field and the next can be reassigned at run time.
        /// </summary>
        public static string SerialNumberPrefix2000 = "CDAA";

        public static string ParameterNameChannel = "channel";
    }
}
