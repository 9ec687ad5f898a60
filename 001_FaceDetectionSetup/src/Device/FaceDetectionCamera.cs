/*
 * Presents either a basic camera controller or a GenICam controller as one camera interface.
 * Face-detection code can then subscribe to frames, start and stop acquisition and pull single
 * images without knowing which kind is attached. Each call forwards through a null-conditional to
 * whichever controller is set. The resolver builds every instance with exactly one non-null
 * controller.
 */
using System;
using BasicCameraModuleSdk.Device;
using GenICamModuleSdk.Device;
using OpenCvSharp.CPlusPlus;

namespace FaceDetectionSetup.Device
{
    public interface IFaceDetectionCamera
    {
        void AddOnImageGrabbed( Action<Mat> onImageGrab );

        void Start();

        Mat GetImage();

        void Stop();

        bool IsGenIcam();

        IGenICamDeviceController GetGenICamDeviceController();
    }
    
    public class FaceDetectionCamera : IFaceDetectionCamera
    {
        private readonly IBasicCameraDeviceController _basicCamera;
        private readonly IGenICamDeviceController _genICamCamera;

        public FaceDetectionCamera( IBasicCameraDeviceController basicCamera, IGenICamDeviceController genICamCamera )
        {
            _basicCamera = basicCamera;
            _genICamCamera = genICamCamera;
        }
        public void AddOnImageGrabbed( Action<Mat> onImageGrab )
        {
            _basicCamera?.AddOnImageGrabbed(onImageGrab);
            _genICamCamera?.AddOnImageGrabEvent(onImageGrab);
        }

        public void Start()
        {
            _basicCamera?.Start();
            _genICamCamera?.ContinuousShot();
        }

        public Mat GetImage()
        {
            // When both controllers are set, the basic camera wins. With only a GenICam
            // controller, the image comes from GetMatImage.
            return _basicCamera != null
                ? _basicCamera.GetImage()
                : _genICamCamera.GetMatImage();
        }

        public void Stop()
        {
            _basicCamera?.Stop();
            _genICamCamera?.Stop();
        }

        public bool IsGenIcam()
        {
            // Returns true whenever a GenICam controller was supplied, even if a basic camera is
            // also set.
            return _genICamCamera != null;
        }

        public IGenICamDeviceController GetGenICamDeviceController()
        {
            return _genICamCamera;
        }
    }
}
