// Stand-in for the GenICam camera SDK (GenICamModuleSdk), written from its callers: a simulated
// camera. It returns the images a test gives it (cut to the region set on it), raises the grab
// event on each frame while it shoots, and keeps binning, exposure and region in memory.
using System;
using OpenCvSharp.CPlusPlus;
using OptoProductModuleApi.Device;

using GeneralModuleCore.Device;

namespace GenICamModuleSdk.Device
{
    public enum ECameraDiagonals
    {
        Horizontal,
        Vertical,
    }

    public enum ECameraBinningMode
    {
        Sum,
    }

    /// <summary>A GenICam camera: live frames, single images, binning, exposure and region of interest.</summary>
    public interface IGenICamDeviceController : ISpecificDeviceController
    {
        void AddOnImageGrabEvent(Action<Mat> onImageGrab);

        void ContinuousShot();

        void Stop();

        Mat GetMatImage();

        bool GetBinningAllowed();

        int GetBinning(ECameraDiagonals diagonal);

        void SetBinning(ECameraDiagonals diagonal, int binning);

        void SetBinningMode(ECameraDiagonals diagonal, ECameraBinningMode mode);

        double? GetExposureTime();

        void SetExposureTime(double exposureTime);

        /// <summary>Lets the camera send only the given region of its sensor.</summary>
        void SetPixelSizeAndOffset(int width, int height, int offsetX, int offsetY);

        /// <summary>Sends the whole sensor again.</summary>
        void ResetPixelSizeAndOffset();

        int GetWidthMin();

        int GetHeightMin();

        int GetWidthMax();

        int GetHeightMax();
    }

    /// <summary>Simulated camera; Sensor gives the whole frame the camera sees.</summary>
    public class GenICamDeviceController : SimulatedDeviceController, IGenICamDeviceController
    {
        private event Action<Mat> ImageGrabbed;
        private readonly int[] _binning = { 1, 1 };
        private double? _exposureTime = 10000;
        private (int width, int height, int x, int y)? _region;

        public Func<Mat> Sensor { get; set; }
        public bool IsShooting { get; private set; }
        public bool BinningAllowed { get; set; } = true;
        public ECameraBinningMode BinningMode { get; private set; }
        public int WidthMin { get; set; } = 16;
        public int HeightMin { get; set; } = 16;
        public int WidthMax { get; set; } = 1920;
        public int HeightMax { get; set; } = 1200;

        /// <summary>Delivers one frame to the grab handlers when the camera shoots.</summary>
        public void Grab()
        {
            if (IsShooting) ImageGrabbed?.Invoke(GetMatImage());
        }

        public void AddOnImageGrabEvent(Action<Mat> onImageGrab) => ImageGrabbed += onImageGrab;
        public void ContinuousShot() => IsShooting = true;
        public void Stop() => IsShooting = false;

        public Mat GetMatImage()
        {
            var frame = Sensor();
            return _region is var (width, height, x, y) ? frame.SubMat(y, y + height, x, x + width) : frame;
        }

        public bool GetBinningAllowed() => BinningAllowed;
        public int GetBinning(ECameraDiagonals diagonal) => _binning[(int)diagonal];
        public void SetBinning(ECameraDiagonals diagonal, int binning) => _binning[(int)diagonal] = binning;
        public void SetBinningMode(ECameraDiagonals diagonal, ECameraBinningMode mode) => BinningMode = mode;
        public double? GetExposureTime() => _exposureTime;
        public void SetExposureTime(double exposureTime) => _exposureTime = exposureTime;
        public void SetPixelSizeAndOffset(int width, int height, int offsetX, int offsetY) => _region = (width, height, offsetX, offsetY);
        public void ResetPixelSizeAndOffset() => _region = null;
        public int GetWidthMin() => WidthMin;
        public int GetHeightMin() => HeightMin;
        public int GetWidthMax() => WidthMax;
        public int GetHeightMax() => HeightMax;
    }
}
