using System;
using System.Linq;
using GardasoftDriverModuleSdk.Device;
using GeneralAutofocusSetup.Device;
using GeneralAutofocusSetup.Services;
using OpenCvSharp.CPlusPlus;
using Xunit;

namespace BelnoVia.Tests.FaceDetectionSetup
{
    public class AutofocusBasicCamTests
    {
        /// <summary>
        /// The region (columns 64-127) is sharpest at 2.2 dpt, the rest of the frame at -1 dpt:
        /// the basic camera's autofocus must measure the region only, and leave the lens at its best focus.
        /// </summary>
        [Fact]
        public void AutofocusOnABasicCameraMeasuresTheRegionOfTheWholeFrame()
        {
            var board = new GardasoftDriverDeviceController();
            var lens = new GeneralSetupLensDriver(board, null, null);
            var random = new Random(2);
            var sharp = Enumerable.Range(0, 64 * 128).Select(_ => random.Next(40, 200)).ToArray();
            Mat Frame()
            {
                double Weight(double target) => Math.Exp(-Math.Pow((board.FocalPower - target) / 0.3, 2));
                return new Mat(64, 128, MatType.CV_8UC1, sharp.Select((value, i) =>
                    (byte)(120 + (value - 120) * Weight(i % 128 >= 64 ? 2.2 : -1))).ToArray());
            }

            var results = new AutofocusBasicCamServiceManager().Autofocus(new AutofocusBasicCamParameters(
                lens, Frame, 64, 0, 64, 64, lens.SetDiopter, 0, -2, 3, 0.04f, 0.4f));

            Assert.InRange(results.BestFocus, 2.16, 2.24);
            Assert.Equal(results.BestFocus, board.FocalPower);
        }
    }
}
