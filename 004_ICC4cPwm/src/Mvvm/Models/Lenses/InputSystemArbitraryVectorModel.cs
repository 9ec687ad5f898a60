/*
 * Holds the arbitrary vector widget's state on top of the focal waveform grid plot. That state
 * covers running and real-time flags, sample frequency, current and diopter bounds, the vector as
 * chart points and as raw values, the chosen unit, and visibility flags.
 */
using System;
using System.Collections.Generic;
using GeneralLensesModule.Dtos;
using GeneralLensesModule.Mvvm.Models;
using ICC4cPwmSdk.Dtos;
using LiveCharts;
using LiveCharts.Defaults;

namespace ICC_4c_Pwm.Mvvm.Models.Lenses
{
    public class InputSystemArbitraryVectorModel : AbstractFocalSystemGridPlotModel<FocalWaveformDataRow>
    {
        public bool IsRunning { get; set; }

        public float SampleFrequency { get; set; }

        public bool IsRealTime { get; set; }

        public double MinimumCurrent { get; set; }

        public double MaximumCurrent { get; set; }

        public bool IsEditValuesVisible { get; set; }

        public bool IsProgressVisible { get; set; }

        public ChartValues<ObservablePoint> VectorPoints { get; set; }

        public List<float> VectorValues { get; set; }

        public bool IsUnknownXpr { get; set; }

        public EICC4cPwmUnitType SelectedUnitOption { get; set; }

        public double MinDiopter { get; set; }

        public double MaxDiopter { get; set; }

        /// <summary>
        /// Only three values come in here; the base gets an empty action list, and bounds, vector
        /// data, unit and flags stay at defaults until assigned.
        /// </summary>
        public InputSystemArbitraryVectorModel(bool isRunning, float sampleFrequency, bool isRealTime) 
            : base(Array.Empty<GeneralModuleUi.Mvvm.Module.Model.ActionButtonContextMenuItem>())
        {
            IsRunning = isRunning;
            IsRealTime = isRealTime;
            SampleFrequency = sampleFrequency;
        }
    }
}
