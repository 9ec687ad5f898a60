using System;
using System.Collections.Generic;
using System.Linq;
using GeneralXprActuatorsModule.Dtos;

namespace GeneralXprActuatorsModule.Services
{
    public interface ISignalGeneratorService
    {
        /// <summary>
        /// One period at samplingRate (Hz) of a waveform of frequency (Hz) swinging amplitude around
        /// offset, delayed by phase (degrees); a square's edges last transitionTime (ms).
        /// </summary>
        GeneratedWaveformDto Generate(EWaveformType type, double amplitude, double offset, int frequency, double transitionTime, double phase,
            float samplingRate);
    }

    public class SignalGeneratorService : ISignalGeneratorService
    {
        public GeneratedWaveformDto Generate(EWaveformType type, double amplitude, double offset, int frequency, double transitionTime,
            double phase, float samplingRate)
        {
            var samples = Math.Max(2, (int) Math.Round(samplingRate / frequency));
            var edge = Math.Min(samples / 2, Math.Max(1, (int) Math.Round(transitionTime / 1000 * samplingRate)));
            // A square edge is half a cosine from one level to the other.
            var up = Enumerable.Range(0, edge).Select(i => offset - amplitude * Math.Cos(Math.PI * (i + 1) / edge)).ToList();
            var down = up.Select(value => 2 * offset - value).ToList();
            var shift = (int) Math.Round(phase / 360 * samples);
            var times = Enumerable.Range(0, samples).Select(i => i / (double) samplingRate).ToList();
            var values = Enumerable.Range(0, samples).Select(i =>
            {
                var n = ((i - shift) % samples + samples) % samples;
                if (type == EWaveformType.Sine)
                {
                    return offset + amplitude * Math.Sin(2 * Math.PI * n / samples);
                }

                return n < edge ? up[n] : n < samples / 2 ? offset + amplitude : n < samples / 2 + edge ? down[n - samples / 2] : offset - amplitude;
            }).ToList();
            return new GeneratedWaveformDto(Tuple.Create(times, values), up, down);
        }
    }
}
