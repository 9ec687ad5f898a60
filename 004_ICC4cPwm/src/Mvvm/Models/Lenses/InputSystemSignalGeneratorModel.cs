/*
 * Holds the signal generator widget's settings and state. These are lower and upper limits,
 * frequency, phase delay, unit, waveform shape, duty cycle, stair count and direction, running and
 * real-time flags, and a chart of step points.
 */
using System;
using GeneralModuleUi.Mvvm.Module.Model;
using ICC4cPwmSdk.Dtos;
using LiveCharts;
using LiveCharts.Defaults;

namespace ICC_4c_Pwm.Mvvm.Models.Lenses
{
    public class InputSystemSignalGeneratorModel : AbstractWidgetModel
    {
        /// <summary>
        /// Each argument fills the like-named property; the base gets an empty action list, so no
        /// action buttons come from here.
        /// </summary>
        public InputSystemSignalGeneratorModel(bool isRealTime, bool isRunning, float lowerLimit,
            float upperLimit, float frequency, float phaseDelay, EICC4cPwmUnitType selectedUnitOption,
            ESignalGeneratorShape shape, float dutyCycle, int stairsNumber, bool stairDirection) 
                : base(Array.Empty<ActionButtonContextMenuItem>())
        {
            IsRealTime = isRealTime;
            IsRunning = isRunning;
            LowerLimit = lowerLimit;
            UpperLimit = upperLimit;
            Frequency = frequency;
            PhaseDelay = phaseDelay;
            SelectedUnitOption = selectedUnitOption;
            Shape = shape;
            DutyCycle = dutyCycle;
            StairsNumber = stairsNumber;
            StairDirection = stairDirection;
        }

        public bool IsRealTime { get; set; }

        public bool IsRunning { get; set; }

        public float LowerLimit { get; set; }

        public float UpperLimit { get; set; }

        public float Frequency { get; set; }

        public float PhaseDelay { get; set; }

        public EICC4cPwmUnitType SelectedUnitOption { get; set; }

        public ESignalGeneratorShape Shape { get; set; }

        public float DutyCycle { get; set; }

        public int StairsNumber { get; set; }

        public bool StairDirection { get; set; }

        /// <summary>
        /// IsUnknownXpr, MinimumCurrentStep and StepPointsChart are not constructor parameters and
        /// start false, zero and null.
        /// </summary>
        public bool IsUnknownXpr { get; set; }

        public float MinimumCurrentStep { get; set; }

        public ChartValues<ObservablePoint> StepPointsChart { get; set; }
    }
}
