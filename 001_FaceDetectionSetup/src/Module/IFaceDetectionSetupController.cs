/*
 * Contract for one face-detection setup's devices: its lens driver, MrE2 controller, wide and
 * mirror cameras, and which camera kind is used.
 */
using GeneralAutofocusSetup.Device;
using MrE2ModuleSdk.Device;

namespace FaceDetectionSetup.Module
{
    using Device;

    public interface IFaceDetectionSetupController
    {
        IGeneralSetupLensDriver LensDriver { get; }
        IMrE2ForMr15Dash30DeviceController MrE2Controller { get; }
        IFaceDetectionCamera WideCamera { get; }
        IFaceDetectionCamera MirrorCamera { get; }
        bool IsGenICam();
    }
}
