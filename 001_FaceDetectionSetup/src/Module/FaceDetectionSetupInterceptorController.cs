/*
 * Wraps a FaceDetectionSetupController behind its own interface so the registrar can attach
 * interface interception to it. The constructor builds the inner controller from the same
 * arguments, and every member forwards to it.
 */
using BasicCameraModuleSdk.Device;
using FaceDetectionSetup.Device;
using GeneralAutofocusSetup.Device;
using GenICamModuleSdk.Device;
using MrE2ModuleSdk.Device;
using OptoProductModuleApi.Dtos;

namespace FaceDetectionSetup.Module
{
	public interface IFaceDetectionSetupInterceptorController : IFaceDetectionSetupController { }

	public class FaceDetectionSetupInterceptorController : IFaceDetectionSetupInterceptorController
	{
		private IFaceDetectionSetupController _sourceController;

		/// <summary>
		/// Parameter names must match the ParameterOverride names used in
		/// FaceDetectionSetupResolver, because Unity matches overrides by name.
		/// </summary>
		public FaceDetectionSetupInterceptorController(ElectronicProperties electronicsType, IGeneralSetupLensDriver lensDriver, IMrE2ForMr15Dash30DeviceController mrE2Controller, IFaceDetectionCamera wideCamera, IFaceDetectionCamera mirrorCamera)
		{
			_sourceController = new FaceDetectionSetupController(electronicsType, lensDriver, mrE2Controller, wideCamera, mirrorCamera);
		}

		public IGeneralSetupLensDriver LensDriver => _sourceController.LensDriver;
		public IMrE2ForMr15Dash30DeviceController MrE2Controller => _sourceController.MrE2Controller;
		public IFaceDetectionCamera WideCamera => _sourceController.WideCamera;
		public IFaceDetectionCamera MirrorCamera => _sourceController.MirrorCamera;

		public bool IsGenICam()
		{
			return _sourceController.IsGenICam();
		}
	}
}
