using System;
using System.Collections.Generic;

namespace GeneralAutofocusSetup.Services
{
    /// <summary>Contrast against lens value, point by point.</summary>
    public class FocusCurve
    {
        public List<float> OpticalPower { get; } = new List<float>();
        public List<float> Contrast { get; } = new List<float>();

        public void Add(float opticalPower, float contrast)
        {
            OpticalPower.Add(opticalPower);
            Contrast.Add(contrast);
        }
    }

    /// <summary>
    /// The outcome of an autofocus run: the lens value of sharpest focus (the peak of the curve
    /// fitted to the fine sweep), the fine sweep, every measured FFT contrast (coarse and fine
    /// sweep) and the fitted curve.
    /// </summary>
    public class AutofocusResults
    {
        public AutofocusResults(float bestFocus, FocusCurve fineSweepPoints, FocusCurve fftContrastPoints, FocusCurve fittedPlotValues)
        {
            BestFocus = bestFocus;
            FineSweepPoints = fineSweepPoints;
            FftContrastPoints = fftContrastPoints;
            FittedPlotValues = fittedPlotValues;
        }

        public float BestFocus { get; }
        public FocusCurve FineSweepPoints { get; }
        public FocusCurve FftContrastPoints { get; }
        public FocusCurve FittedPlotValues { get; }
    }

    /// <summary>The region is too bright to measure its contrast.</summary>
    public class OverExposureException : Exception
    {
        public OverExposureException(string message) : base(message)
        {
        }
    }
}
