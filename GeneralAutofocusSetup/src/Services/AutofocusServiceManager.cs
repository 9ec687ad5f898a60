using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using GenICamModuleSdk.Device;
using OpenCvSharp;
using OpenCvSharp.CPlusPlus;
using OpenCvSharp.Extensions;

namespace GeneralAutofocusSetup.Services
{
    /// <summary>
    /// Contrast autofocus: a coarse sweep over the whole range, a fine sweep of one coarse step
    /// around the sharpest coarse point, and a parabola fitted to the top of the fine sweep, whose
    /// vertex is the best focus, where the lens is left. The contrast of an image is the sum of
    /// its FFT magnitudes above a tenth of a cycle per pixel, per pixel and relative to its mean
    /// brightness.
    /// </summary>
    public class AutofocusServiceManager : IAutofocusServiceManager
    {
        /// <summary>
        /// The cut-off is a radius in cycles per pixel. The highest frequency is 0.5, so this keeps
        /// the outer four fifths of each axis.
        /// </summary>
        private const double HighFrequency = 0.1;
        /// <summary>
        /// More than a tenth of the pixels at 255 counts as over exposed.
        /// </summary>
        private const double OverExposedShare = 0.1;

        public AutofocusResults Autofocus(AutofocusParameters parameters)
        {
            // A minimum equal to the maximum is allowed and gives a one-point sweep.
            if (parameters.CoarseSweepDelta <= 0 || parameters.FineSweepDelta <= 0 || parameters.MaxFocalPower < parameters.MinFocalPower)
                throw new ArgumentException("The sweep needs positive steps and a minimum below the maximum.");
            // Changing the camera's crop may change its exposure time, so the time is read first
            // and set again afterwards.
            if (!parameters.SkipImageCropOnCamera && parameters.Camera != null)
                MaintainExposureTime(parameters.Camera, () => parameters.Camera.SetPixelSizeAndOffset(parameters.Width, parameters.Height, parameters.X, parameters.Y));

            var measured = new FocusCurve();
            var coarse = Sweep(parameters, parameters.MinFocalPower, parameters.MaxFocalPower, parameters.CoarseSweepDelta, "Coarse", measured);
            // IndexOf takes the first maximum, so on a tie the lowest focal power wins.
            var bestCoarse = coarse.OpticalPower[coarse.Contrast.IndexOf(coarse.Contrast.Max())];
            // The fine sweep spans one coarse step either side, clipped to the allowed range. For
            // example, range 0 to 10, coarse step 1 and best 0 give a fine sweep of 0 to 1.
            var fine = Sweep(parameters, Math.Max(parameters.MinFocalPower, bestCoarse - parameters.CoarseSweepDelta),
                Math.Min(parameters.MaxFocalPower, bestCoarse + parameters.CoarseSweepDelta), parameters.FineSweepDelta, "Fine", measured);
            // The fitted curve is plotted at a tenth of the fine step.
            var fitted = FitPeak(fine, parameters.FineSweepDelta / 10, out var bestFocus);
            parameters.SetFocus(bestFocus);
            return new AutofocusResults(bestFocus, fine, measured, fitted);
        }

        public void MaintainExposureTime(IGenICamDeviceController camera, Action action)
        {
            // A camera that reports no exposure time is left as the action leaves it.
            var exposureTime = camera.GetExposureTime();
            action();
            if (exposureTime.HasValue) camera.SetExposureTime(exposureTime.Value);
        }

        private static FocusCurve Sweep(AutofocusParameters parameters, float from, float to, float step, string name, FocusCurve measured)
        {
            var curve = new FocusCurve();
            // The small tolerance keeps the end point when float rounding gives just under a whole
            // number of steps. For example, (1.0 - 0.0) / 0.1 may come out as 9.9999; it still
            // gives 10 steps, so 11 points.
            var steps = (int)Math.Floor((to - from) / step + 1e-4);
            for (var i = 0; i <= steps; i++)
            {
                // Each value is computed from the start, not accumulated, so rounding does not
                // build up along the sweep.
                var value = from + i * step;
                parameters.SetFocus(value);
                // Waits after each move so the image is taken once the lens has settled.
                Thread.Sleep(parameters.SettleTime);
                var image = Grey(parameters.GetImage());
                // Over-exposure aborts the whole autofocus and leaves the lens at this value.
                if (IsOverExposed(image))
                    throw new OverExposureException(Resources.Localization.Localization.AutofocusWidgetView_OverExposureError);
                var contrast = (float)FftContrast(image);
                curve.Add(value, contrast);
                measured.Add(value, contrast);
                if (parameters.SavePath == null) continue;
                using (var bitmap = BitmapConverter.ToBitmap(image))
                    bitmap.Save(Path.Combine(parameters.SavePath, string.Format(CultureInfo.InvariantCulture, "{0}_{1:000}_{2:0.###}.png", name, i, value)));
            }
            return curve;
        }

        private static Mat Grey(Mat image)
        {
            // Only 8-bit single-channel images pass as they are; anything else is converted as
            // BGR. Both later steps read pixels as bytes.
            if (image.Type().Equals(MatType.CV_8UC1)) return image;
            var grey = new Mat();
            Cv2.CvtColor(image, grey, ColorConversion.BgrToGray);
            return grey;
        }

        private static bool IsOverExposed(Mat grey)
        {
            var saturated = 0;
            for (var y = 0; y < grey.Rows; y++)
                for (var x = 0; x < grey.Cols; x++)
                    if (grey.Get<byte>(y, x) == byte.MaxValue) saturated++;
            // For example, a 640×480 image is over exposed with more than 30720 saturated pixels.
            return saturated > OverExposedShare * grey.Rows * grey.Cols;
        }

        /// <summary>The image minus its mean, padded with zeros to powers of two, is transformed row by row and column by column.</summary>
        private static double FftContrast(Mat grey)
        {
            // Radix-2 FFT needs powers of two; for example, 640×480 is padded to 1024×512.
            int width = NextPowerOfTwo(grey.Cols), height = NextPowerOfTwo(grey.Rows);
            var re = new double[height][];
            var im = new double[height][];
            double mean = 0;
            for (var y = 0; y < grey.Rows; y++)
                for (var x = 0; x < grey.Cols; x++)
                    mean += grey.Get<byte>(y, x);
            // The mean is taken over the real pixels only, not the padding.
            mean /= grey.Rows * grey.Cols;
            for (var y = 0; y < height; y++)
            {
                re[y] = new double[width];
                im[y] = new double[width];
                // The loop runs only on image rows, so padded rows and columns stay zero.
                // Subtracting the mean keeps the padding edge from adding contrast.
                for (var x = 0; y < grey.Rows && x < grey.Cols; x++)
                    re[y][x] = grey.Get<byte>(y, x) - mean;
                Fft(re[y], im[y]);
            }
            var columnRe = new double[height];
            var columnIm = new double[height];
            double high = 0;
            for (var x = 0; x < width; x++)
            {
                for (var y = 0; y < height; y++)
                {
                    columnRe[y] = re[y][x];
                    columnIm[y] = im[y][x];
                }
                Fft(columnRe, columnIm);
                for (var y = 0; y < height; y++)
                {
                    // Index k and n − k hold the same frequency magnitude, so it is folded into 0
                    // to 0.5 cycles per pixel.
                    double fx = Math.Min(x, width - x) / (double)width, fy = Math.Min(y, height - y) / (double)height;
                    var magnitude = Math.Sqrt(columnRe[y] * columnRe[y] + columnIm[y] * columnIm[y]);
                    if (fx * fx + fy * fy > HighFrequency * HighFrequency) high += magnitude;
                }
            }
            // Dividing by mean brightness and pixel count makes results comparable across
            // exposures and crop sizes. An all-black image gives 0.
            return mean > 0 ? high / (mean * grey.Rows * grey.Cols) : 0;
        }

        private static int NextPowerOfTwo(int value)
        {
            var power = 1;
            while (power < value) power <<= 1;
            return power;
        }

        /// <summary>In-place radix-2 FFT.</summary>
        private static void Fft(double[] re, double[] im)
        {
            // n must be a power of two.
            var n = re.Length;
            // Reorders the samples into bit-reversed index order before the butterflies.
            for (int i = 1, j = 0; i < n; i++)
            {
                var bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1) j ^= bit;
                j ^= bit;
                if (i >= j) continue;
                (re[i], re[j]) = (re[j], re[i]);
                (im[i], im[j]) = (im[j], im[i]);
            }
            for (var length = 2; length <= n; length <<= 1)
            {
                // The negative angle makes this the forward transform; the result is not scaled.
                var angle = -2 * Math.PI / length;
                for (var start = 0; start < n; start += length)
                    for (var k = 0; k < length / 2; k++)
                    {
                        double wr = Math.Cos(angle * k), wi = Math.Sin(angle * k);
                        int a = start + k, b = a + length / 2;
                        double tr = re[b] * wr - im[b] * wi, ti = re[b] * wi + im[b] * wr;
                        re[b] = re[a] - tr;
                        im[b] = im[a] - ti;
                        re[a] += tr;
                        im[a] += ti;
                    }
            }
        }

        /// <summary>
        /// Fits contrast = a·d² + b·d + c (d = value − sharpest sample) by least squares to the
        /// contiguous points around the sharpest sample whose contrast is in the upper half of the
        /// sweep's, at least its two neighbours. The vertex is the best focus when the parabola
        /// opens downwards and the vertex lies on the fitted points; else the sharpest sample is.
        /// </summary>
        private static FocusCurve FitPeak(FocusCurve sweep, float plotStep, out float bestFocus)
        {
            var top = sweep.Contrast.IndexOf(sweep.Contrast.Max());
            var half = (sweep.Contrast.Max() + sweep.Contrast.Min()) / 2;
            // The fit starts one sample either side of the peak, then widens while neighbours stay
            // at or above half height.
            int first = Math.Max(0, top - 1), last = Math.Min(sweep.Contrast.Count - 1, top + 1);
            while (first > 0 && sweep.Contrast[first - 1] >= half) first--;
            while (last < sweep.Contrast.Count - 1 && sweep.Contrast[last + 1] >= half) last++;
            bestFocus = sweep.OpticalPower[top];
            var fitted = new FocusCurve();
            // With fewer than three points no parabola is fitted. The sweep itself is returned as
            // the curve, and the sharpest sample is the focus.
            if (last - first < 2) return sweep;

            // Normal equations of the least-squares parabola, solved by Cramer's rule.
            double s0 = 0, s1 = 0, s2 = 0, s3 = 0, s4 = 0, t0 = 0, t1 = 0, t2 = 0;
            for (var i = first; i <= last; i++)
            {
                // Offsets from the sharpest sample keep the power sums small, which helps the
                // determinants' precision.
                double d = sweep.OpticalPower[i] - bestFocus, c = sweep.Contrast[i];
                s0++; s1 += d; s2 += d * d; s3 += d * d * d; s4 += d * d * d * d;
                t0 += c; t1 += c * d; t2 += c * d * d;
            }
            var det = Det(s4, s3, s2, s3, s2, s1, s2, s1, s0);
            var a = Det(t2, s3, s2, t1, s2, s1, t0, s1, s0) / det;
            var b = Det(s4, t2, s2, s3, t1, s1, s2, t0, s0) / det;
            var cc = Det(s4, s3, t2, s3, s2, t1, s2, s1, t0) / det;
            float from = sweep.OpticalPower[first], to = sweep.OpticalPower[last], peak = bestFocus;
            // The half-step margin lets the last plotted point reach `to` despite float rounding.
            for (var value = from; value <= to + plotStep / 2; value += plotStep)
            {
                double d = value - peak;
                fitted.Add(value, (float)(a * d * d + b * d + cc));
            }
            // The vertex of a·d² + b·d + c is at d = −b / 2a; for example, a = −2 and b = 0.4 put
            // it 0.1 above the sharpest sample.
            var vertex = peak - b / (2 * a);
            if (a < 0 && vertex >= from && vertex <= to) bestFocus = (float)vertex;
            return fitted;
        }

        private static double Det(double a, double b, double c, double d, double e, double f, double g, double h, double i) =>
            a * (e * i - f * h) - b * (d * i - f * g) + c * (d * h - e * g);
    }
}
