using System;
using GeneralAutofocusSetup.Device;
using GenICamModuleSdk.Device;
using OpenCvSharp.CPlusPlus;

namespace GeneralAutofocusSetup.Services
{
    /// <summary>
    /// One autofocus run: the camera and lens, how to take the image of the region (X, Y, Width,
    /// Height in sensor pixels) and set the lens, the settle time (ms) after each lens step, the
    /// sweep range and the fine and coarse steps (in the unit setFocus takes). With a save path
    /// every sweep image is saved there. Unless SkipImageCropOnCamera, the camera is set to send
    /// only the region; otherwise getImage cuts it.
    /// </summary>
    public class AutofocusParameters
    {
        public AutofocusParameters(IGenICamDeviceController camera, IGeneralSetupLensDriver lensDriver, Func<Mat> getImage,
            int x, int y, int width, int height, Action<float> setFocus, int settleTime, float minFocalPower, float maxFocalPower,
            float fineSweepDelta, float coarseSweepDelta, string savePath = null, bool skipImageCropOnCamera = false)
        {
            Camera = camera;
            LensDriver = lensDriver;
            GetImage = getImage;
            X = x;
            Y = y;
            Width = width;
            Height = height;
            SetFocus = setFocus;
            SettleTime = settleTime;
            MinFocalPower = minFocalPower;
            MaxFocalPower = maxFocalPower;
            FineSweepDelta = fineSweepDelta;
            CoarseSweepDelta = coarseSweepDelta;
            SavePath = savePath;
            SkipImageCropOnCamera = skipImageCropOnCamera;
        }

        public IGenICamDeviceController Camera { get; }
        public IGeneralSetupLensDriver LensDriver { get; }
        public Func<Mat> GetImage { get; }
        public int X { get; }
        public int Y { get; }
        public int Width { get; }
        public int Height { get; }
        public Action<float> SetFocus { get; }
        public int SettleTime { get; }
        public float MinFocalPower { get; }
        public float MaxFocalPower { get; }
        public float FineSweepDelta { get; }
        public float CoarseSweepDelta { get; }
        public string SavePath { get; }
        public bool SkipImageCropOnCamera { get; }
    }
}
