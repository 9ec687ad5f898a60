using System;
using GeneralAutofocusSetup.Device;
using OpenCvSharp.CPlusPlus;

namespace GeneralAutofocusSetup.Services
{
    /// <summary>
    /// One autofocus run on a basic (USB) camera: as AutofocusParameters, but getImage gives the
    /// whole frame, from which the region (X, Y, Width, Height) is cut, and nothing is saved.
    /// </summary>
    public class AutofocusBasicCamParameters
    {
        public AutofocusBasicCamParameters(IGeneralSetupLensDriver lensDriver, Func<Mat> getImage, int x, int y, int width, int height,
            Action<float> setFocus, int settleTime, float minFocalPower, float maxFocalPower, float fineSweepDelta, float coarseSweepDelta)
        {
            Parameters = new AutofocusParameters(null, lensDriver, () => getImage().SubMat(y, y + height, x, x + width), x, y, width, height,
                setFocus, settleTime, minFocalPower, maxFocalPower, fineSweepDelta, coarseSweepDelta, null, true);
        }

        /// <summary>The same run for the autofocus service, cutting the region in software.</summary>
        public AutofocusParameters Parameters { get; }
    }

    public interface IAutofocusBasicCamServiceManager
    {
        AutofocusResults Autofocus(AutofocusBasicCamParameters parameters);
    }

    /// <summary>The autofocus service's sweep and contrast measure on a basic camera.</summary>
    public class AutofocusBasicCamServiceManager : IAutofocusBasicCamServiceManager
    {
        private readonly IAutofocusServiceManager _autofocus = new AutofocusServiceManager();

        public AutofocusResults Autofocus(AutofocusBasicCamParameters parameters) => _autofocus.Autofocus(parameters.Parameters);
    }
}
