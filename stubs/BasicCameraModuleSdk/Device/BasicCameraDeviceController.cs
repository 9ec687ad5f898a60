// Stand-in for the basic (USB video) camera SDK (BasicCameraModuleSdk), written from its callers:
// a simulated camera. It returns the images a test gives it and raises the grab event on each
// frame while it runs.
using System;
using GeneralModuleCore.Device;
using OpenCvSharp.CPlusPlus;
using OptoProductModuleApi.Device;

namespace BasicCameraModuleSdk.Device
{
    /// <summary>A USB video camera: live frames and the current image.</summary>
    public interface IBasicCameraDeviceController : ISpecificDeviceController
    {
        void AddOnImageGrabbed(Action<Mat> onImageGrabbed);

        void Start();

        void Stop();

        Mat GetImage();
    }

    /// <summary>Simulated camera; Sensor gives the frame the camera sees.</summary>
    public class BasicCameraDeviceController : SimulatedDeviceController, IBasicCameraDeviceController
    {
        private event Action<Mat> ImageGrabbed;

        public Func<Mat> Sensor { get; set; }
        public bool IsRunning { get; private set; }

        /// <summary>Delivers one frame to the grab handlers when the camera runs.</summary>
        public void Grab()
        {
            if (IsRunning) ImageGrabbed?.Invoke(GetImage());
        }

        public void AddOnImageGrabbed(Action<Mat> onImageGrabbed) => ImageGrabbed += onImageGrabbed;
        public void Start() => IsRunning = true;
        public void Stop() => IsRunning = false;
        public Mat GetImage() => Sensor();
    }
}
