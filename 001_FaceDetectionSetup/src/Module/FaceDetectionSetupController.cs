/*
 * Bundles the devices of one face-detection setup, all fixed at construction: its electronics
 * type, lens driver, MrE2 controller, and wide and mirror cameras. IsGenICam reports the camera
 * kind by asking only the wide camera. That relies on both cameras being built from the same kind
 * of controller, as the resolver does.
 */
using BasicCameraModuleSdk.Device;
using FaceDetectionSetup.Device;
using GeneralAutofocusSetup.Device;
using GenICamModuleSdk.Device;
using MrE2ModuleSdk.Device;
using OptoProductModuleApi.Dtos;

namespace FaceDetectionSetup.Module
{
    public class FaceDetectionSetupController : IFaceDetectionSetupController
    {
        public ElectronicProperties ElectronicsType { get; }

        public FaceDetectionSetupController( ElectronicProperties electronicsType, IGeneralSetupLensDriver lensDriver, IMrE2ForMr15Dash30DeviceController mrE2Controller, IFaceDetectionCamera wideCamera, IFaceDetectionCamera mirrorCamera)
        {
            ElectronicsType = electronicsType;
            LensDriver = lensDriver;
            MrE2Controller = mrE2Controller;
            WideCamera = wideCamera;
            MirrorCamera = mirrorCamera;
        }

        public IGeneralSetupLensDriver LensDriver { get; }
        public IMrE2ForMr15Dash30DeviceController MrE2Controller { get; }
        public IFaceDetectionCamera WideCamera { get; }
        public IFaceDetectionCamera MirrorCamera { get; }

        public bool IsGenICam()
        {
            return WideCamera.IsGenIcam();
        }
    }
}
