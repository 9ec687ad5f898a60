using System;
using System.Collections.Generic;

namespace GeneralXprActuatorsModule.Dtos
{
    /// <summary>
    /// A value shown with an icon that marks it as taken from the actuator's EEPROM.
    /// </summary>
    public class FloatWithIcon
    {
        public FloatWithIcon(float value, bool isFromEeprom)
        {
            Value = value;
            IsFromEeprom = isFromEeprom;
        }

        public float Value { get; set; }

        public bool IsFromEeprom { get; set; }
    }

    public enum EWaveformType
    {
        Square,
        Sine,
    }

    /// <summary>
    /// One period of an axis' drive current (Item1 the times in s, Item2 the currents in mA), and
    /// its rising and falling edges alone.
    /// </summary>
    public class GeneratedWaveformDto
    {
        public GeneratedWaveformDto(Tuple<List<double>, List<double>> waveform, List<double> upTransition, List<double> downTransition)
        {
            Waveform = waveform;
            UpTransition = upTransition;
            DownTransition = downTransition;
        }

        public Tuple<List<double>, List<double>> Waveform { get; }

        public List<double> UpTransition { get; }

        public List<double> DownTransition { get; }
    }

    public enum EGeneralActuatorPanelContextMenuItem
    {
        PopulateByDefaultValues = GeneralModuleUi.GeneralModuleUiConstants.PopulateByDefaultValues,
    }
}
