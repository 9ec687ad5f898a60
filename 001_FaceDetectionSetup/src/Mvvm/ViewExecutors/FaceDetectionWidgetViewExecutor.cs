/*
 * Steers a mirror from a wide camera view. Wide camera frames are shown live and, when face
 * detection is on, passed to an UltraFace network in the background. The first face found, or a
 * pixel the user clicks, becomes a mirror target. A pixel goes through OpenCV undistortion with
 * the loaded camera matrix, optional offsets and a reflection model that yields the mirror normal,
 * the two axis angles written to the MrE2 controller, and a rotation angle for the mirror camera's
 * live view. With autofocus on, a move also starts a background focus run on the mirror camera;
 * the shared _started flag blocks further autofocus moves and new detections until it ends.
 * WidgetOpen must run first, since it sets IsGenIcam, loads calibrations and subscribes the camera
 * callbacks.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Timers;
using FaceDetectionSetup.Holders;
using FaceDetectionSetup.Module;
using FaceDetectionSetup.Mvvm.Models;
using FaceDetectionSetup.Utils;
using GeneralAutofocusSetup.Device;
using GeneralAutofocusSetup.Services;
using GeneralModuleCore.Services;
using GeneralModuleUi.Holders;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using GeneralModuleUi.Services;
using GenICamModuleSdk.Device;
using log4net;
using MrE2ModuleSdk.Dto;
using OpenCvSharp;
using OpenCvSharp.CPlusPlus;
using OpenCvSharp.Extensions;
using OpenTK;
using OptoProductModuleApi.Dtos;
using UltraFaceDotNet;
using Unity;
using Point = OpenCvSharp.CPlusPlus.Point;

#endregion

namespace FaceDetectionSetup.Mvvm.ViewExecutors
{
    public class FaceDetectionWidgetViewExecutor :
        AbstractWidgetViewExecutor<FaceDetectionWidgetModel>, IFaceDetectionWidgetViewExecutor
    {
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod()
            .DeclaringType);

        /// <summary>
        /// Outline in wide camera pixel coordinates that a clicked or detected point must fall
        /// inside before the mirror moves on the basic camera path. IsPointInPolygon hit-tests
        /// against it, and GenICam controllers skip the check.
        /// </summary>
        private static readonly PointF[] AreaLimitPolygon =
        {
            new PointF(623.8895f, 0f),
            new PointF(1044.2968f, 0f),
            new PointF(1142.5212f, 11.879768f),
            new PointF(1234.754f, 49.920395f),
            new PointF(1319.9475f, 93.7105f),
            new PointF(1397.3066f, 141.33983f),
            new PointF(1466.2698f, 191.03358f),
            new PointF(1526.5197f, 241.21072f),
            new PointF(1578.001f, 290.5567f),
            new PointF(1620.9022f, 338.1051f),
            new PointF(1655.5664f, 383.30444f),
            new PointF(1682.3422f, 426.03787f),
            new PointF(1701.4504f, 466.57947f),
            new PointF(1712.9501f, 505.5012f),
            new PointF(1716.8083f, 543.56494f),
            new PointF(1716.8083f, 543.56494f),
            new PointF(1712.9991f, 581.6231f),
            new PointF(1701.546f, 620.52936f),
            new PointF(1682.4794f, 661.0486f),
            new PointF(1655.7383f, 703.7569f),
            new PointF(1621.1007f, 748.9327f),
            new PointF(1578.2173f, 796.46265f),
            new PointF(1526.7444f, 845.79803f),
            new PointF(1466.4932f, 895.974f),
            new PointF(1397.5188f, 945.6765f),
            new PointF(1320.1381f, 993.32416f),
            new PointF(1234.9125f, 1037.1412f),
            new PointF(1142.6368f, 1075.2158f),
            new PointF(1044.3593f, 1080f),
            new PointF(623.6678f, 1080f),
            new PointF(522.8177f, 1077.4412f),
            new PointF(429.07935f, 1027.8219f),
            new PointF(345.23572f, 963.551f),
            new PointF(273.9502f, 885.96985f),
            new PointF(217.71948f, 797.04565f),
            new PointF(178.77328f, 699.36975f),
            new PointF(158.85182f, 596.13544f),
            new PointF(158.91943f, 490.99695f),
            new PointF(178.96567f, 387.78177f),
            new PointF(218.00806f, 290.13864f),
            new PointF(274.29547f, 201.25182f),
            new PointF(345.59595f, 123.703224f),
            new PointF(429.41766f, 59.45317f),
            new PointF(523.1064f, 9.839345f)
        };

        /// <summary>
        /// Autofocus settings passed to both autofocus services. The tuple starts with the same
        /// defaults that TryToLoadAutofocusParameters restores when parsing throws, and a loaded
        /// CSV replaces all five fields.
        /// </summary>
        private (int focusRange, float score, float lambda, float tolerance, float calibValue)
            _autofocusParameters = (10, 0, 3, 0.4f, 0.04f);

        /// <summary>
        /// Cleared by a user click and set again when _userTimer elapses, so detected faces stop
        /// steering the mirror until 5 s after the last click.
        /// </summary>
        private bool _isMoveToFaceEnabled = true;
        /// <summary>
        /// Camera matrix and five distortion coefficients for cv::undistortPoints in
        /// GetCoordinates. These are the basic camera defaults; SetDefaultMatrixAndDistortion
        /// replaces them for GenICam, and a saved or loaded CSV replaces them through
        /// TryToLoadMatrix.
        /// </summary>
        private Mat Mtx = new Mat(3, 3, MatType.CV_64F, new[] { 947.11605809, 0, 941.33865806, 0, 953.08913443, 561.57829238, 0, 0, 1 });
        private Mat Dist = new Mat(1, 5, MatType.CV_64F, new[] { -0.355376284, 0.119522, 0.000006764382, -0.00141059029, -0.0169155365 });

        private Timer _userTimer;

        /// <summary>
        /// Latest face rectangles from the background detector. DetectFaces reads them to draw
        /// boxes and DetectFaceAlgorithm reads them to pick a target, each under lock (_faces). The
        /// array starts empty, so nothing is drawn before the first detection.
        /// </summary>
        private Rect[] _faces = new Rect[0];
        /// <summary>
        /// Live view rotation in degrees, computed by the last GetMirrorCoordinates call. It is
        /// copied into _rotationAngle only once the move, or its autofocus run, has finished.
        /// </summary>
        private double _nextRotationAngle;
        /// <summary>
        /// Angle that OnMirrorImageGrab rotates the mirror camera image by. MoveMirror sets it to 0
        /// while autofocus runs, so the focus view is shown unrotated.
        /// </summary>
        private double _rotationAngle;
        /// <summary>
        /// True from the start of an autofocus move until its background task ends. While it is
        /// set, MoveMirror drops autofocus moves and DetectFaces starts no new detection.
        /// MoveMirror reads and writes it under _autofocus.
        /// </summary>
        private bool _started;
        private object _autofocus = new object();

        /// <summary>
        /// Face detector created in PostConstructor and swapped by SetFaceDetectionModel. The
        /// instance also serves as the lock that orders a detection against that swap.
        /// </summary>
        private UltraFace _ultraFace;
        /// <summary>
        /// False while a background detection task is pending, so the frame callback starts at most
        /// one detection at a time.
        /// </summary>
        private bool _detectable = true;

        [Dependency]
        public IFaceDetectionSetupControllerHolder ControllerHolder { private get; set; }

        [Dependency]
        public IAutofocusBasicCamServiceManager AutofocusBasicCamServiceManager { private get; set; }

        [Dependency]
        public IAutofocusServiceManager AutofocusGenICamServiceManager { private get; set; }

        [Dependency]
        public IConvertManager ConvertManager { get; set; }

        [Dependency]
        public IFileHandlerManager FileHandlerManager { private get; set; }

        [Dependency]
        public IPollingPauseManager PollingPauseManager { private get; set; }

        [Dependency]
        public IRequiredElectronicsHolder RequiredElectronicsHolder { private get; set; }

        /// <summary>
        /// Centre of the last face that triggered autofocus. The start and reset value (-101, -101)
        /// lies about 143 px from (0, 0), so the next face at any non-negative pixel is more than
        /// 100 px away and triggers autofocus again.
        /// </summary>
        private (int pixelX, int pixelY) _lastFace = (-101, -101);

        public override void PostConstructor()
        {
            // The model starts with three context menu entries, and ExecuteMenuItem dispatches on
            // their ids.
            Model = new FaceDetectionWidgetModel(new[]
            {
                new ActionButtonContextMenuItem(Resources.Localization.LoadCameraMatrix, FaceDetectionSetupConstants.LoadCameraMatrixId),
                new ActionButtonContextMenuItem(Resources.Localization.LoadAutofocusCalibration, FaceDetectionSetupConstants.LoadAutofocusCalibrationId),
                new ActionButtonContextMenuItem(Resources.Localization.OpenSettings, FaceDetectionSetupConstants.OpenSettings)
            }, null, null, false, false);

            // One-shot 5000 ms timer (AutoReset is false) that re-enables face following. Stopping
            // and starting it on each click pushes the deadline back.
            _userTimer = new Timer(5000);
            _userTimer.Elapsed += UserTimerElapsed;
            _userTimer.AutoReset = false;

            // Index 0 is the default, so the RFB-320 files are loaded until SetFaceDetectionModel
            // picks another index.
            var modelParameter = CreateUltraFaceParameter();

            _ultraFace = UltraFace.Create(modelParameter);
        }

        private static UltraFaceParameter CreateUltraFaceParameter(int selectedModel = 0)
        {
            // Any selectedModel other than 0 picks the slim_320 files. Both choices use a 320 by
            // 240 network input and one thread, and drop detections scoring under 0.7.
            return new UltraFaceParameter
            {
                BinFilePath = selectedModel == 0 ? "Modules\\FaceDetectionSetup\\Resources\\RFB-320.bin" : "Modules\\FaceDetectionSetup\\Resources\\slim_320.bin",
                ParamFilePath = selectedModel == 0 ? "Modules\\FaceDetectionSetup\\Resources\\RFB-320.param" : "Modules\\FaceDetectionSetup\\Resources\\slim_320.param",
                InputWidth = 320,
                InputLength = 240,
                NumThread = 1,
                ScoreThreshold = 0.7f
            };
        }

        /// <summary>
        /// Replaces the detector with the one for the given index. If detection is on, it is
        /// switched off first and back on afterwards. Holding the lock on the current instance
        /// makes the swap wait for a DetectFaceAlgorithm call already inside its lock on that same
        /// instance.
        /// </summary>
        public void SetFaceDetectionModel(int selectedFaceDetectionModel)
        {
            lock (_ultraFace)
            {
                var dispose = false;
                if (Model.FaceDetectionEnabled)
                {
                    SetFaceDetectionEnabled(false);
                    dispose = true;
                }

                _ultraFace.Dispose();
                _ultraFace = UltraFace.Create(CreateUltraFaceParameter(selectedFaceDetectionModel));

                if (dispose)
                    SetFaceDetectionEnabled(true);
            }
        }

        private void UserTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // The timer raises Elapsed on a thread-pool thread, since no synchronizing object is
            // set.
            _isMoveToFaceEnabled = true;
        }

        public override void ExecuteMenuItem(int actionItemId)
        {
            // Ids other than the three menu ids are ignored, and the settings entry toggles the
            // panel.
            switch (actionItemId)
            {
                case FaceDetectionSetupConstants.LoadCameraMatrixId:
                    LoadMatrix();
                    break;
                case FaceDetectionSetupConstants.LoadAutofocusCalibrationId:
                    LoadAutofocusParameters();
                    break;
                case FaceDetectionSetupConstants.OpenSettings:
                    SetSettingsOpen(!Model.SettingsOpen);
                    break;
            }
        }

        /// <summary>
        /// Asks for a CSV and parses it into _autofocusParameters. Only on success is the file
        /// copied under the application data folder, so WidgetOpen loads it at the next open. A
        /// cancelled dialog changes nothing. A failed copy is only logged, and the success message
        /// has already been shown.
        /// </summary>
        private void LoadAutofocusParameters()
        {
            var file = FileHandlerManager.GetFilePathWithOpenFileDialog(".csv",
                "Comma-separated values (.csv)|*.csv");
            if (file == null) return;
            var success = TryToLoadAutofocusParameters(file);
            if (success)
            {
                ShowNotification(Resources.Localization.AutofocusParamtersSuccess,
                    ENotificationType.Success, 5000);

                try
                {
                    // Creates the calibration folder before the copy, and File.Copy overwrites any
                    // earlier file.
                    if (!Directory.Exists(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                        FaceDetectionSetupConstants.CalibrationLocalPath))
                        Directory.CreateDirectory(
                            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                            FaceDetectionSetupConstants.CalibrationLocalPath);

                    File.Copy(file,
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                        FaceDetectionSetupConstants.CalibrationLocalPath +
                        FaceDetectionSetupConstants.AutofocusCalibrationFilePath, true);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }
            else
            {
                ShowNotification(Resources.Localization.AutofocusParamtersFailed,
                    ENotificationType.Error, 5000);
            }
        }

        /// <summary>
        /// Reads only the first line. It must hold exactly five comma-separated fields: focus range
        /// as an integer, then score, lambda, tolerance and calibration value as invariant-culture
        /// floats, e.g. "10, 0.5, 3, 0.4, 0.04". Only spaces around fields are trimmed.
        /// </summary>
        private bool TryToLoadAutofocusParameters(string file)
        {
            try
            {
                using var sr = new StreamReader(file);
                var line = sr.ReadLine();

                var split = line?.Split(',');

                // An empty file or a wrong field count returns false and leaves the current values
                // unchanged.
                if (split != null && split.Length == 5)
                {
                    _autofocusParameters.focusRange = int.Parse(split[0].Trim(' '), CultureInfo.InvariantCulture);
                    _autofocusParameters.score = float.Parse(split[1].Trim(' '), CultureInfo.InvariantCulture);
                    _autofocusParameters.lambda = float.Parse(split[2].Trim(' '), CultureInfo.InvariantCulture);
                    _autofocusParameters.tolerance = float.Parse(split[3].Trim(' '), CultureInfo.InvariantCulture);
                    _autofocusParameters.calibValue = float.Parse(split[4].Trim(' '), CultureInfo.InvariantCulture);

                    return true;
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a missing file or a bad number, resets all five values to
                // their defaults, including fields already parsed from this file.
                Logger.Error(e);

                // Default values for the use case
                _autofocusParameters = (10, 0, 3, 0.4f, 0.04f);
            }

            return false;
        }

        /// <summary>
        /// Same flow as LoadAutofocusParameters, for the camera matrix CSV, which is saved under
        /// CameraCalibrationFilePath.
        /// </summary>
        private void LoadMatrix()
        {
            var file = FileHandlerManager.GetFilePathWithOpenFileDialog(".csv",
                "Comma-separated values (.csv)|*.csv");
            if (file == null) return;
            var success = TryToLoadMatrix(file);
            if (success)
            {
                ShowNotification(Resources.Localization.CalibrationLoadedSuccess,
                    ENotificationType.Success, 5000);

                try
                {
                    if (!Directory.Exists(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                        FaceDetectionSetupConstants.CalibrationLocalPath))
                        Directory.CreateDirectory(
                            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                            FaceDetectionSetupConstants.CalibrationLocalPath);

                    File.Copy(file,
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                        FaceDetectionSetupConstants.CalibrationLocalPath +
                        FaceDetectionSetupConstants.CameraCalibrationFilePath, true);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            }
            else
            {
                ShowNotification(Resources.Localization.CalibrationLoadedFailed,
                    ENotificationType.Error, 5000);
            }
        }

        /// <summary>
        /// Order matters here. IsGenIcam is set before SetDefaultMatrixAndDistortion reads it. The
        /// defaults are set before the saved files may override them. The PID gains are written
        /// before the cameras start feeding OnImageGrab and OnMirrorImageGrab. A missing saved file
        /// is logged and leaves the defaults in place.
        /// </summary>
        public void WidgetOpen()
        {
            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);

            Model.IsGenIcam = controller.IsGenICam();
            PropagateModelChange(Model);

            SetDefaultMatrixAndDistortion();

            // Get saved matrix and distortion path
            TryToLoadMatrix(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                FaceDetectionSetupConstants.CalibrationLocalPath +
                FaceDetectionSetupConstants.CameraCalibrationFilePath);

            // Get saved autofocus calibration file path
            TryToLoadAutofocusParameters(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                FaceDetectionSetupConstants.CalibrationLocalPath +
                FaceDetectionSetupConstants.AutofocusCalibrationFilePath);

            SetPidParameters(controller);

            // Start image grabbing
            controller.WideCamera.AddOnImageGrabbed(OnImageGrab);
            // WidgetReopen restarts the cameras without adding these handlers again.
            controller.WideCamera.Start();

            controller.MirrorCamera.AddOnImageGrabbed(OnMirrorImageGrab);
            controller.MirrorCamera.Start();
        }

        /// <summary>
        /// Only GenICam controllers get different defaults; the basic camera keeps the field
        /// initialisers.
        /// </summary>
        private void SetDefaultMatrixAndDistortion()
        {
            if (Model.IsGenIcam)
            {
                Mtx = new Mat(3, 3, MatType.CV_64F, new[] { 1193.12107, 0, 709.346687, 0, 1200.4348, 1044.16969, 0, 0, 1 });

                Dist = new Mat(1, 5, MatType.CV_64F,
                    new[] { -0.12396824, 0.17935299, 0.00127596, 0.00091092, -0.12527059 });
            }
        }

        /// <summary>
        /// Expects two lines: nine comma-separated numbers for the 3x3 camera matrix in row order,
        /// then five distortion coefficients, all parsed with the invariant culture. Any parse
        /// error or missing file is logged and returns false, keeping the current values.
        /// </summary>
        private bool TryToLoadMatrix(string path)
        {
            try
            {
                using var sr = new StreamReader(path);
                var lineMatrix1 = sr.ReadLine();
                var split1 = lineMatrix1?.Split(',');

                var lineMatrix2 = sr.ReadLine();
                var split2 = lineMatrix2?.Split(',');

                if (split1 != null && split2 != null)
                {
                    // Every field must parse, and Mtx and Dist are assigned only after both counts
                    // match, so a partly read file is never applied.
                    var mtx = split1.Select(value => double.Parse(value.Trim(' '), CultureInfo.InvariantCulture)).ToArray();
                    var dist = split2.Select(value => double.Parse(value.Trim(' '), CultureInfo.InvariantCulture)).ToArray();

                    if (mtx.Count() == 9 && dist.Count() == 5)
                    {
                        Mtx = new Mat(3, 3, MatType.CV_64F, mtx);
                        Dist = new Mat(1, 5, MatType.CV_64F, dist);

                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            return false;
        }

        /// <summary>
        /// Writes the same gains to each EAxis value: P 20, I 0, D 1000. WidgetOpen and
        /// WidgetReopen call it before starting the cameras.
        /// </summary>
        private static void SetPidParameters(IFaceDetectionSetupController controller)
        {
            foreach (var axis in ((EAxis[])Enum.GetValues(typeof(EAxis))).Cast<EAxis>())
            {
                controller.MrE2Controller.WriteControlModeAnglePidPGain(axis, 20);
                controller.MrE2Controller.WriteControlModeAnglePidIGain(axis, 0);
                controller.MrE2Controller.WriteControlModeAnglePidDGain(axis, 1000);
            }
        }

        /// <summary>
        /// For GenICam the frame is flipped around the x axis in place; otherwise it is transposed
        /// and flipped on both axes. RotateMat then turns it by _rotationAngle so the view follows
        /// the mirror. Freezing lets the bitmap be used from threads other than the one that made
        /// it.
        /// </summary>
        private void OnMirrorImageGrab(Mat frame)
        {
            if (!Model.IsGenIcam)
            {
                Cv2.Transpose(frame, frame);
                Cv2.Flip(frame, frame, FlipMode.XY);
            }
            else
            {
                Cv2.Flip(frame, frame, FlipMode.X);
            }

            var liveViewImage = BitmapSourceConverter.ToBitmapSource(RotateMat(frame, (float)_rotationAngle));
            liveViewImage.Freeze();
            Model.LiveViewImageMirror = liveViewImage;
            PropagateModelChange(Model);
        }

        /// <summary>
        /// Unlike WidgetOpen, reloads no calibration and registers no handlers; it only rewrites
        /// the PID gains and restarts both cameras.
        /// </summary>
        public void WidgetReopen()
        {
            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);

            SetPidParameters(controller);

            controller.WideCamera.Start();
            controller.MirrorCamera.Start();
        }

        /// <summary>
        /// On the basic camera, a point outside AreaLimitPolygon only shows an error. An accepted
        /// click pauses face following and restarts the 5 s timer, so the clicked target holds
        /// until 5 s after the last click. The move includes autofocus when autofocus is enabled.
        /// </summary>
        public void MoveMirrorToClickedPosition(int pixelX, int pixelY)
        {
            if (Model.IsGenIcam || IsPointInPolygon(new PointF(pixelX, pixelY)))
            {
                _isMoveToFaceEnabled = false;
                _userTimer.Stop();
                _userTimer.Start();
                MoveMirror(pixelX, pixelY);
            }
            else
            {
                ShowNotification(Resources.Localization.OutisedeOfAccessibleRegionError,
                    ENotificationType.Error, 5000);
            }
        }

        /// <summary>
        /// Builds a GraphicsPath and a Region from AreaLimitPolygon on every call and hit-tests the
        /// point with Region.IsVisible.
        /// </summary>
        private static bool IsPointInPolygon(PointF point)
        {
            var graphicsPath = new GraphicsPath();
            graphicsPath.AddPolygon(AreaLimitPolygon);
            var region = new Region(graphicsPath);

            return region.IsVisible(point);
        }

        public void SetAutofocuEnabled(bool value)
        {
            // Clearing CalculatedDistance drops the distance from the last GenICam autofocus
            // whenever autofocus is switched on or off.
            Model.CalculatedDistance = 0;
            Model.AutofocusEnabled = value;
            PropagateModelChange(Model);
        }

        public void SetFaceDetectionEnabled(bool value)
        {
            Model.FaceDetectionEnabled = value;
            PropagateModelChange(Model);
        }

        /// <summary>
        /// The int is cast straight to ELensDiameter. CalculateDistance has formulas only for
        /// FiftyMm and SeventyFiveMm. Unlike the other setters, this one does not propagate the
        /// model.
        /// </summary>
        public void LensDiameterChanged(int value)
        {
            Model.LensDiameter = (ELensDiameter)value;
        }

        /// <summary>
        /// GetCoordinates adds these offsets to the undistorted normalized coordinates on the next
        /// move. The model is not propagated.
        /// </summary>
        public void SetCalibrationOffsets(double calibrationOffsetX, double calibrationOffsetY)
        {
            Model.CalibrationOffsetX = calibrationOffsetX;
            Model.CalibrationOffsetY = calibrationOffsetY;
        }

        public void SetSettingsOpen(bool open)
        {
            Model.SettingsOpen = open;
            PropagateModelChange(Model);
        }

        /// <summary>
        /// Turns a wide camera pixel into mirror angles and writes them. With autofocus, the mirror
        /// is moved synchronously and the focus search runs in the background. Without autofocus,
        /// the new live view rotation is applied at once.
        /// </summary>
        private void MoveMirror(int pixelX, int pixelY, bool doAutofocus = true)
        {
            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);

            if (Model.IsGenIcam)
            {
                if (controller.WideCamera.GetGenICamDeviceController().GetBinningAllowed())
                {
                    var binX = controller.WideCamera.GetGenICamDeviceController()
                        .GetBinning(ECameraDiagonals.Horizontal);
                    var binY = controller.WideCamera.GetGenICamDeviceController()
                        .GetBinning(ECameraDiagonals.Vertical);

                    // GenICam pixels are scaled to unbinned sensor pixels using the wide camera's
                    // binning; with 2 by 2 binning, a click at (400, 300) becomes (800, 600).
                    pixelX *= binX;
                    pixelY *= binY;
                }
            }

            if (Model.AutofocusEnabled && doAutofocus)
            {
                // Only one autofocus move runs at a time, and a second one arriving while _started
                // is set is dropped rather than queued.
                lock (_autofocus)
                {
                    if (_started) return;
                    _rotationAngle = 0;
                    _started = true;
                }

                try
                {
                    // GetMirrorCoordinates also sets _nextRotationAngle as a side effect, and
                    // DoAutofocus copies it into _rotationAngle when it finishes.
                    var (xT, yT) = GetCoordinates(pixelX, pixelY);
                    (xT, yT) = Model.IsGenIcam ? (xT, yT) : CorrectForCameraMirrorOffset(xT, yT);
                    var (xMirror, yMirror) = GetMirrorCoordinates(xT, yT);

                    SetMirrorCoordinates(xMirror, yMirror);
                }
                catch
                {
                    // Resets the flag when the synchronous move throws, because the continuation
                    // that normally clears it is never scheduled.
                    lock (_autofocus) _started = false;
                    throw;
                }
                // Autofocus runs in the background. _started is reset when it ends, even when it
                // fails.
                Task.Run(() => DoAutofocus(pixelX, pixelY, controller))
                    .ContinueWith(_ => { lock (_autofocus) _started = false; });
            }
            else
            {
                // Same pipeline without focusing. _rotationAngle is assigned only after
                // GetMirrorCoordinates has updated _nextRotationAngle.
                var (xT, yT) = GetCoordinates(pixelX, pixelY);
                (xT, yT) = Model.IsGenIcam ? (xT, yT) : CorrectForCameraMirrorOffset(xT, yT);
                var (xMirror, yMirror) = GetMirrorCoordinates(xT, yT);
                SetMirrorCoordinates(xMirror, yMirror);
                _rotationAngle = _nextRotationAngle;
            }
        }

        /// <summary>
        /// Subtracts a fixed shift in normalized image units; only the basic camera path applies
        /// it.
        /// </summary>
        private (float, float) CorrectForCameraMirrorOffset(float xT, float yT)
        {
            xT -= 0.018166667f;
            yT -= 0.0150666665f;
            return (xT, yT);
        }

        /// <summary>
        /// Runs on the background task started by MoveMirror and drives the lens through
        /// SetDiopter. Any failure is swallowed and resets _lastFace, so the next detected face
        /// retries autofocus.
        /// </summary>
        private void DoAutofocus(int pixelX, int pixelY, IFaceDetectionSetupController controller)
        {
            if (Model.IsGenIcam)
            {
                // Polling of the required electronics is paused for the whole run and restarted in
                // finally, even when autofocus throws.
                foreach (var entityId in RequiredElectronicsHolder.GetRequiredElectronics())
                    PollingPauseManager.PausePolling(entityId);

                var binX = 1;
                var binY = 1;
                double? exposureTime = null;
                try
                {
                    // binX and binY start at 1 and keep that value when binning is not allowed;
                    // RemoveBinningIfAllowed then does nothing.
                    exposureTime = SetBinningIfAllowed(controller, ref binX, ref binY);

                    // The focus region is W/10 by H/10 of the mirror live view, with its top-left
                    // corner at (W/4 - W/20, H/4 - H/20), so it is centred on (W/4, H/4). For a
                    // 1920 by 1080 view that is 192 by 108 at (384, 216).
                    var bestFocusDist = AutofocusGenICamServiceManager.Autofocus(
                        new AutofocusParameters(
                        controller.MirrorCamera.GetGenICamDeviceController(),
                        controller.LensDriver, () => controller.MirrorCamera.GetImage(),
                        (int)(Model.LiveViewImageMirror.Width / 4 -
                              Model.LiveViewImageMirror.Width / 20),
                        (int)(Model.LiveViewImageMirror.Height / 4 -
                              Model.LiveViewImageMirror.Height / 20),
                        (int)(Model.LiveViewImageMirror.Width / 10),
                        (int)(Model.LiveViewImageMirror.Height / 10),
                        value => SetDiopter(controller.LensDriver, value),
                        _autofocusParameters.focusRange,
                        _autofocusParameters.score,
                        _autofocusParameters.lambda,
                        _autofocusParameters.calibValue,
                        _autofocusParameters.tolerance)).BestFocus;

                    // Only the GenICam branch converts the best focus into a distance; the basic
                    // branch leaves CalculatedDistance untouched.
                    CalculateDistance(bestFocusDist);

                    ShowNotification(
                        $"Autofocus success ({pixelX},{pixelY}, {Math.Round(bestFocusDist, 3)})",
                        ENotificationType.Success, 5000);
                }
                catch
                {
                    _lastFace = (-101, -101);
                }
                finally
                {
                    // Restores binning and exposure, then resets pixel size and offset and
                    // restarts continuous acquisition, whether or not autofocus succeeded.
                    RemoveBinningIfAllowed(controller, binX, binY, exposureTime);
                    ResetCameraProperties(controller);

                    foreach (var entityId in RequiredElectronicsHolder.GetRequiredElectronics())
                        PollingPauseManager.RestartPolling(entityId);
                }
            }
            else
            {
                try
                {
                    // Basic cameras use the service without camera device control. The region and
                    // tuning values match the GenICam call, and there is no polling pause or
                    // binning change.
                    var bestFocusDist = AutofocusBasicCamServiceManager.Autofocus(
                new AutofocusBasicCamParameters(controller.LensDriver,
                    () => controller.MirrorCamera.GetImage(),
                    (int)(Model.LiveViewImageMirror.Width / 4 -
                          Model.LiveViewImageMirror.Width / 20),
                    (int)(Model.LiveViewImageMirror.Height / 4 -
                          Model.LiveViewImageMirror.Height / 20),
                    (int)(Model.LiveViewImageMirror.Width / 10),
                    (int)(Model.LiveViewImageMirror.Height / 10),
                    value => SetDiopter(controller.LensDriver, value),
                    _autofocusParameters.focusRange,
                    _autofocusParameters.score,
                    _autofocusParameters.lambda,
                    _autofocusParameters.calibValue,
                    _autofocusParameters.tolerance)).BestFocus;

                    ShowNotification(
                        $"Autofocus success ({pixelX},{pixelY}, {Math.Round(bestFocusDist, 3)})",
                        ENotificationType.Success, 5000);
                }
                catch
                {
                    _lastFace = (-101, -101);
                }
            }
            // Applies the rotation computed for this move after focusing, in both branches and
            // also after a failed autofocus.
            _rotationAngle = _nextRotationAngle;
        }

        /// <summary>
        /// Stops acquisition, writes back the saved binning and exposure, and restarts continuous
        /// shot. It does nothing when the mirror camera does not allow binning.
        /// </summary>
        private static void RemoveBinningIfAllowed(IFaceDetectionSetupController controller,
            int binX,
            int binY, double? exposureTime)
        {
            if (controller.MirrorCamera.GetGenICamDeviceController().GetBinningAllowed())
            {
                //Restart binning
                controller.MirrorCamera.GetGenICamDeviceController().Stop();
                controller.MirrorCamera.GetGenICamDeviceController()
                    .SetBinning(ECameraDiagonals.Horizontal, binX);
                controller.MirrorCamera.GetGenICamDeviceController()
                    .SetBinning(ECameraDiagonals.Vertical, binY);
                if (exposureTime.HasValue)
                    controller.MirrorCamera.GetGenICamDeviceController()
                        .SetExposureTime(exposureTime.Value);
                controller.MirrorCamera.GetGenICamDeviceController().ContinuousShot();
            }
        }

        /// <summary>
        /// Returns the exposure time in effect before the change, and binX and binY receive the
        /// mirror camera's binning, so RemoveBinningIfAllowed can restore them.
        /// </summary>
        private static double? SetBinningIfAllowed(IFaceDetectionSetupController controller,
            ref int binX,
            ref int binY)
        {
            // Exposure is read before any change, so the caller gets the original value even when
            // binning is not allowed. With binning allowed, the camera is stopped, set to 2x2 Sum
            // binning, and given a quarter of the exposure (e.g. 20000 becomes 5000) before
            // continuous acquisition restarts.
            var exposureTime = controller.MirrorCamera.GetGenICamDeviceController()
                .GetExposureTime();

            if (controller.MirrorCamera.GetGenICamDeviceController().GetBinningAllowed())
            {
                binX = controller.MirrorCamera.GetGenICamDeviceController()
                    .GetBinning(ECameraDiagonals.Horizontal);
                binY = controller.MirrorCamera.GetGenICamDeviceController()
                    .GetBinning(ECameraDiagonals.Vertical);

                controller.MirrorCamera.GetGenICamDeviceController().Stop();
                controller.MirrorCamera.GetGenICamDeviceController().SetBinningMode(
                    ECameraDiagonals.Horizontal, ECameraBinningMode.Sum);
                controller.MirrorCamera.GetGenICamDeviceController()
                    .SetBinningMode(ECameraDiagonals.Vertical, ECameraBinningMode.Sum);
                controller.MirrorCamera.GetGenICamDeviceController()
                    .SetBinning(ECameraDiagonals.Horizontal, 2);
                controller.MirrorCamera.GetGenICamDeviceController()
                    .SetBinning(ECameraDiagonals.Vertical, 2);
                if (exposureTime.HasValue)
                    controller.MirrorCamera.GetGenICamDeviceController()
                        .SetExposureTime(exposureTime.Value / 4);
                controller.MirrorCamera.GetGenICamDeviceController().ContinuousShot();
            }

            return exposureTime;
        }

        /// <summary>
        /// Both lens sizes use the same curve, and any other LensDiameter leaves 0. The result is
        /// divided by 1000 and rounded to three decimals: a best focus of 2.0 gives 1015.54 / 1.17
        /// - 41.68 ≈ 826.30, shown as 0.826.
        /// </summary>
        private void CalculateDistance(float bestFocus)
        {
            var calculatedDistance = 0.0;

            switch (Model.LensDiameter)
            {
                case ELensDiameter.FiftyMm:
                    calculatedDistance = 1015.54 / (bestFocus - 0.83) - 41.68;
                    break;
                case ELensDiameter.SeventyFiveMm:
                    calculatedDistance = 1015.54 / (bestFocus - 0.83) - 41.68;
                    break;
            }

            Model.CalculatedDistance = Math.Round(calculatedDistance / 1000, 3);
            PropagateModelChange(Model);
        }

        /// <summary>
        /// Clears the pixel size and offset set on the mirror camera and restarts continuous
        /// acquisition.
        /// </summary>
        private void ResetCameraProperties(IFaceDetectionSetupController controller)
        {
            controller.MirrorCamera.GetGenICamDeviceController().ResetPixelSizeAndOffset();
            controller.MirrorCamera.GetGenICamDeviceController().ContinuousShot();
        }

        private void SetDiopter(IGeneralSetupLensDriver controllerLensDriver, float value)
        {
            controllerLensDriver.SetDiopter(value);
        }

        /// <summary>
        /// Switches both axes to angle control with software input before writing the angles, so
        /// every move rewrites the mode.
        /// </summary>
        private void SetMirrorCoordinates(float x, float y)
        {
            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            controller.MrE2Controller.ChangeActiveControlModeStageSystem(
                EMrE2ControlModeSystems.AngleControl, EAxis.XAxis);
            controller.MrE2Controller.ChangeActiveControlModeStageSystem(
                EMrE2ControlModeSystems.AngleControl, EAxis.YAxis);
            controller.MrE2Controller.ChangeActiveInputStageSystem(EAxis.XAxis,
                EmrE2InputStageSystems.Software);
            controller.MrE2Controller.ChangeActiveInputStageSystem(EAxis.YAxis,
                EmrE2InputStageSystems.Software);

            controller.MrE2Controller.WriteInputSignalAngle(EAxis.XAxis, x);
            controller.MrE2Controller.WriteInputSignalAngle(EAxis.YAxis, y);
        }

        /// <summary>
        /// Builds a 45 degree rotation about x (GenICam) or y (basic) and the matching incoming
        /// beam direction n0. The target direction gives the mirror normal. GetXyFromNormalVector
        /// maps that normal to the two values written as mirror angles, and the same normal sets
        /// _nextRotationAngle.
        /// </summary>
        private (float, float) GetMirrorCoordinates(float xT, float yT)
        {
            var rotationAngle = Math.PI / 4;
            var rotationMatrixX = Model.IsGenIcam
                ? new Matrix3(new Vector3(1, 0, 0),
                    new Vector3(0, (float)Math.Cos(rotationAngle),
                        (float)-Math.Sin(rotationAngle)),
                    new Vector3(0, (float)Math.Sin(rotationAngle),
                        (float)Math.Cos(rotationAngle)))
                : new Matrix3(new Vector3((float)Math.Cos(rotationAngle), 0,
                        (float)Math.Sin(rotationAngle)), new Vector3(0, 1, 0),
                    new Vector3((float)-Math.Sin(rotationAngle), 0,
                        (float)Math.Cos(rotationAngle)));
            // Transposing a rotation matrix inverts it, so A_IT rotates by -45 degrees about the
            // same axis.
            rotationMatrixX.Transpose();

            // n0 is normalized to unit length; for example, (0, -1, 1) becomes (0, -0.707, 0.707).
            var n0 = Model.IsGenIcam ? Normalize(new Vector3(0, -1, 1)) : Normalize(new Vector3(1, 0, 1));

            var normalVector = GetNormalVectorFromTargetXY_d0(xT, yT, rotationMatrixX, n0, 1f);
            var (fx, fy) = GetXyFromNormalVector(normalVector, 0f, 1f);

            if (Model.IsGenIcam)
            {
                SetRotationAngleGenIcam(normalVector);
            }
            else
            {
                SetRotationAngleBasic(normalVector);
            }

            return ((float)fx, (float)fy);
        }

        /// <summary>
        /// Derives the view rotation from the normal's components with Atan2, converts it to
        /// degrees and flips the sign. For example, a normal with Y = 0 gives cos 0 and sin 1, so
        /// atan2 is π/2, and subtracting π/2 leaves 0 degrees.
        /// </summary>
        private void SetRotationAngleBasic(Vector3 normalVector)
        {
            var cos = Math.Sqrt(2) * (normalVector.X * normalVector.Y - normalVector.Y * normalVector.Z);
            var sin = 1 - 2 * Math.Pow(normalVector.Y, 2);
            var rotationAngle = Math.Atan2(sin, cos) - (Math.PI / 2);
            var rotationAngleDeg = rotationAngle * 180 / Math.PI;
            _nextRotationAngle = rotationAngleDeg * -1;
        }

        /// <summary>
        /// GenICam variant: a normal with X = 0 gives cos 1 and sin 0, so the angle is 0 degrees.
        /// </summary>
        private void SetRotationAngleGenIcam(Vector3 normalVector)
        {
            var cos = 1 - 2 * Math.Pow(normalVector.X, 2);
            var sin = -Math.Sqrt(2) * normalVector.X * (normalVector.Y + normalVector.Z);
            var rotationAngle = Math.Atan2(sin, cos);
            var rotationAngleDeg = rotationAngle * 180 / Math.PI;
            _nextRotationAngle = rotationAngleDeg * -1;
        }

        /// <summary>
        /// Returns a zero vector unchanged instead of dividing by a zero length.
        /// </summary>
        private Vector3 Normalize(Vector3 vector)
        {
            var length = vector.Length;
            return length == 0 ? vector : vector / length;
        }

        /// <summary>
        /// cv::undistortPoints without R or P returns the normalized coordinates (x/z, y/z) of the
        /// ray through the pixel, with lens distortion removed. y is negated so that up is
        /// positive, and then the calibration offsets are added. With the default basic Mtx, pixel
        /// (941.34, 561.58) is the principal point and maps to (0, 0) before offsets.
        /// </summary>
        private (float, float) GetCoordinates(double px, double py)
        {
            var inputCoordinateMat = new Mat(1, 1, MatType.CV_64FC2, new[] { px, py });

            var mtx = Mtx;
            var dist = Dist;

            var undistortedCoordinateMat =
                inputCoordinateMat.UndistortPoints(mtx, dist);
            var undistortedCoordinates = undistortedCoordinateMat.At<Vec2d>(0);

            var xT = undistortedCoordinates.Item0;
            var yT = undistortedCoordinates.Item1;
            yT *= -1;

            (xT, yT) = AddCoordinateDeltas(xT, yT, Model.CalibrationOffsetX, Model.CalibrationOffsetY);

            return ((float)xT, (float)yT);
        }

        private (double, double) AddCoordinateDeltas(double xT, double yT, double offsetX, double offsetY)
        {
            xT += offsetX;
            yT += offsetY;
            return (xT, yT);
        }

        private (double, double) UndistortCameraCenter(double xT, double yT, Mat mtx, Mat dist)
        {
            var inputCoordinateMat = new Mat(1, 1, MatType.CV_64FC2, new[] { 820d, 588d });
            var undistortedCoordinateMat =
                inputCoordinateMat.UndistortPoints(mtx, dist);
            var undistortedCoordinates = undistortedCoordinateMat.At<Vec2d>(0);

            xT -= undistortedCoordinates.Item0;
            yT -= undistortedCoordinates.Item1;
            return (xT, yT);
        }

        /// <summary>
        /// The target point (x_t, y_t, -D) is rotated by A_IT and normalized to give the outgoing
        /// direction. By the law of reflection, the mirror normal is parallel to the outgoing minus
        /// the incoming direction, so normalizing vector1 - n0 yields it.
        /// </summary>
        private Vector3 GetNormalVectorFromTargetXY_d0(float x_t, float y_t, Matrix3 A_IT, Vector3 n0,
            float D)
        {
            var recalculatedSpotProduct = MatrixVectorMultiply(A_IT, new Vector3(0, 0, -D));
            var vectorProduct = new Vector3(x_t, y_t, 0f);
            var product = MatrixVectorMultiply(A_IT, vectorProduct);
            var vector = recalculatedSpotProduct + product;
            var vector1 = Normalize(vector);
            var normalVector = Normalize(vector1 - n0);

            return normalVector;
        }

        /// <summary>
        /// Multiplies matrix by vector by placing the vector in the first column of a 3x3 matrix
        /// and reading that column of the product back.
        /// </summary>
        private Vector3 MatrixVectorMultiply(Matrix3 matirx3, Vector3 vector3)
        {
            var xMatrix = new Matrix3(new Vector3(vector3.X, 0, 0), new Vector3(vector3.Y, 0, 0), new Vector3(vector3.Z, 0, 0));
            var product = Matrix3.Mult(matirx3, xMatrix);
            return new Vector3(product.M11, product.M21, product.M31);
        }

        /// <summary>
        /// Fixed set-up with d = 0 and D = 1: a beam leaves (0, 0, -1) along +z, reflects at a
        /// mirror through the origin with normal n, and hits the plane z = -D. The spot's x and y
        /// are divided by D·tan 50° ≈ 1.192. For example, n = (0, 0, 1) sends the beam straight
        /// back to (0, 0, -1), giving (0, 0).
        /// </summary>
        private (double, double) GetXyFromNormalVector(Vector3 n, float d, float D)
        {
            var rM = new Vector3(0, 0, d);
            var n0 = Normalize(new Vector3(0, 0, 1));
            var rOp0 = new Vector3(0, 0, -1);
            var nT = new Vector3(0, 0, 1);
            var rOt = new Vector3(0, 0, -D);
            var width = D * Math.Tan(50d / 180 * Math.PI);
            var spot = GetSpotOnTargetPlane(n, rM, d, n0, rOp0, rOt, nT);
            return (spot[0] / width, spot[1] / width);
        }

        /// <summary>
        /// Intersects the beam rOp0 + s·n0 with the mirror plane, reflects n0 about nM as n0 -
        /// 2(n0·nM)nM, and intersects the reflected ray with the target plane through rOt with
        /// normal nT.
        /// </summary>
        private Vector3 GetSpotOnTargetPlane(Vector3 nM, Vector3 rC, float d, Vector3 n0, Vector3 rOp0, Vector3 rOt,
            Vector3 nT)
        {
            var s_op1 = (Vector3.Dot(rC - rOp0, nM) + d) / Vector3.Dot(n0, nM);
            var r1 = rOp0 + s_op1 * n0;
            var r1_dash = n0 - 2 * Vector3.Dot(n0, nM) * nM;
            var s_ot1 = Vector3.Dot(rOt - r1, nT) / Vector3.Dot(r1_dash, nT);
            var spot = r1 + s_ot1 * r1_dash;
            return spot;
        }

        /// <summary>
        /// GenICam frames are transposed and flipped around the x axis in place, a quarter turn
        /// counter-clockwise. With detection on, DetectFaces draws the latest boxes on the frame
        /// before conversion. A full garbage collection is forced after every frame.
        /// </summary>
        private void OnImageGrab(Mat frame)
        {
            if (Model.IsGenIcam)
            {
                Cv2.Transpose(frame, frame);
                Cv2.Flip(frame, frame, FlipMode.X);
            }

            var liveViewImage = Model.FaceDetectionEnabled
                ? DetectFaces(frame).ToBitmapSource()
                : frame.ToBitmapSource();
            liveViewImage.Freeze();
            Model.LiveViewImage = liveViewImage;
            PropagateModelChange(Model);
            GC.Collect();
        }

        /// <summary>
        /// Starts a background detection on a clone only when no detection is pending and no
        /// autofocus is in progress. It then draws the rectangles from the most recent finished
        /// detection, so boxes can lag the shown frame. The clone keeps the detector's input apart
        /// from the frame drawn on here.
        /// </summary>
        private Mat DetectFaces(Mat frame)
        {
            if (_detectable && !_started)
            {
                _detectable = false;
                // faceFrame passes to the task, and DetectFaceAlgorithm disposes it after a
                // successful detection.
                var faceFrame = frame.Clone();
                Task.Run(() =>
                {
                    DetectFaceAlgorithm(faceFrame);
                    _detectable = true;
                });
            }

            lock (_faces)
            {
                if (_faces.Length != 0)
                {
                    foreach (var face in _faces)
                    {
                        Cv2.Rectangle(frame, face, Scalar.Red, 2);
                    }
                }
            }

            return frame;
        }

        /// <summary>
        /// Converts the BGR frame to an RGB ncnn Mat, runs UltraFace, and stores each face as an
        /// OpenCV rectangle from corner (X1, Y1) to (X2, Y2). A caught exception leaves the
        /// previous _faces. Afterwards, the first face steers the mirror unless a recent click has
        /// paused face following.
        /// </summary>
        private void DetectFaceAlgorithm(Mat currentFrame)
        {
            try
            {
                using var mat = NcnnDotNet.Mat.FromPixels(currentFrame.Data,
                    NcnnDotNet.PixelType.Bgr2Rgb,
                    currentFrame.Cols, currentFrame.Rows);

                lock (_ultraFace)
                {
                    var faces = _ultraFace.Detect(mat).ToArray();
                    var faceRects = faces.Select(face =>
                        new Rect(new Point(face.X1, face.Y1),
                            new OpenCvSharp.CPlusPlus.Size(face.X2 - face.X1, face.Y2 - face.Y1))).ToArray();
                    lock (_faces)
                    {
                        _faces = faceRects;
                    }
                }

                currentFrame.Dispose();
            }
            catch
            {
            }

            lock (_faces)
            {
                if (_isMoveToFaceEnabled && _faces.Length != 0)
                {
                    MoveMirrorToFace(_faces.First());
                }
            }
        }

        /// <summary>
        /// Targets the rectangle centre; for example, (100, 50, 80, 60) gives (140, 80). Autofocus
        /// runs only when that centre is more than 100 px from _lastFace, which then moves to it;
        /// smaller jumps move the mirror without focusing. On the basic camera, a centre outside
        /// AreaLimitPolygon is skipped without a message.
        /// </summary>
        private void MoveMirrorToFace(Rect first)
        {
            var pixelX = first.X + first.Width / 2;
            var pixelY = first.Y + first.Height / 2;

            var doAutofocus = false;
            if (Math.Sqrt(Math.Pow(_lastFace.pixelX - pixelX, 2) +
                          Math.Pow(_lastFace.pixelY - pixelY, 2)) > 100)
            {
                doAutofocus = true;
                _lastFace = (pixelX, pixelY);
            }

            if (Model.IsGenIcam || IsPointInPolygon(new PointF(pixelX, pixelY)))
            {
                MoveMirror(pixelX, pixelY, doAutofocus);
            }
        }

        /// <summary>
        /// Stops both cameras and removes no handlers; WidgetReopen starts the cameras again.
        /// </summary>
        public void WidgetClose()
        {
            var controller = ControllerHolder.GetController(WidgetId.ElectronicId);

            controller.WideCamera.Stop();
            controller.MirrorCamera.Stop();
        }

        /// <summary>
        /// Returns the input when the angle is 0. Otherwise it rotates about the centre with
        /// cv::warpAffine at the original size, so corners are cut and border wedges appear, then
        /// crops a centred rectangle sized by GetNewWidthAndHeight (GenICam) or LargestRotatedRect
        /// (basic). The basic path uses 360 - angle; getRotationMatrix2D treats positive angles as
        /// counter-clockwise.
        /// </summary>
        private Mat RotateMat(Mat mat, float angle)
        {
            if (angle == 0) return mat;

            if (!Model.IsGenIcam)
            {
                angle = 360 - angle;
            }

            var rotationCenter = new Point2f((float)mat.Width / 2, (float)mat.Height / 2);

            var matrix = Cv2.GetRotationMatrix2D(rotationCenter, angle, 1.0);
            var rotatedMat = new Mat();
            Cv2.WarpAffine(mat, rotatedMat, matrix,
                new OpenCvSharp.CPlusPlus.Size(mat.Width, mat.Height), Interpolation.Linear);

            var (newWidth, newHeight) = Model.IsGenIcam
                ? GetNewWidthAndHeight(mat.Width, mat.Height, rotatedMat.Width,
                    rotatedMat.Height, (float)_rotationAngle)
                : LargestRotatedRect(mat.Width, mat.Height, (float)_rotationAngle);

            // Centres the crop in the rotated image; for example, cropping 1920 by 1080 to 1500 by
            // 843 starts at (210, 119).
            var submat = rotatedMat.SubMat(new Rect(rotatedMat.Width / 2 - newWidth / 2,
                rotatedMat.Height / 2 - newHeight / 2, newWidth, newHeight));

            return submat;
        }

        private Bitmap RotateImage(Bitmap b, float angle)
        {
            if (angle == 0)
                return b;

            var (newWidthInt, newHeightInt) = LargestRotatedRect(b.Width, b.Height, (float)_rotationAngle);
            // Create an empty image of the original size
            using var original =
                new Bitmap(b.Width, b.Height);

            using (var g = Graphics.FromImage(original))
            {
                // Move rotation point to center of image
                g.TranslateTransform((float)b.Width / 2,
                    (float)b.Height / 2);
                // Rotate
                g.RotateTransform(angle);
                // Move image back
                g.TranslateTransform(-(float)b.Width / 2,
                    -(float)b.Height / 2);
                // Draw passed in image onto graphics object
                g.DrawImage(b, new System.Drawing.Point(0, 0));

                // get a smaller size rectangle, removing black around the edge
                var target =
                    new Bitmap(newWidthInt, newHeightInt);

                using (var g2 = Graphics.FromImage(target))
                {
                    g2.DrawImage(original,
                        new Rectangle(new System.Drawing.Point(0, 0), new System.Drawing.Size(target.Width, target.Height)),
                        new Rectangle(new System.Drawing.Point(original.Width / 2 - target.Width / 2,
                                original.Height / 2 - target.Height / 2),
                            new System.Drawing.Size(target.Width,
                                target.Height)), GraphicsUnit.Pixel);
                    return target;
                }
            }
        }

        /// <summary>
        /// Size of a centred rectangle with the original aspect ratio that fits inside the rotated
        /// frame. rotatedW and rotatedH equal w and h here, because RotateMat keeps the size. For w
        /// = h = 1000 at 30 degrees: 1000 / (sin 30° + cos 30°) = 1000 / 1.366 ≈ 732, giving (732,
        /// 732).
        /// </summary>
        private (int, int) GetNewWidthAndHeight(float w, float h, float rotatedW, float rotatedH, float angle)
        {
            var ratio = w / h;
            var rotatedRatio = rotatedW / rotatedH;

            var angleRad = Math.Abs(angle) * Math.PI / 180;
            var restrictingDimension = ratio < 1 ? w / rotatedRatio : h;
            var newHeight = restrictingDimension / (ratio * Math.Sin(angleRad) + Math.Cos(angleRad));
            var newWidth = newHeight * ratio;

            return ((int)newWidth, (int)newHeight);
        }

        /// <summary>
        /// Computes an axis-aligned rectangle inside a w by h image rotated by angle, then shrinks
        /// one side so the result keeps the w:h ratio. The angle goes through
        /// ConvertManager.ConvertDegreesToRadians; an angle of 0 gives alpha 0 and a = 0, so the
        /// result is (w, h).
        /// </summary>
        private (int, int) LargestRotatedRect(float w, float h, float angle)
        {
            angle = ConvertManager.ConvertDegreesToRadians(angle);

            // quadrant is the angle's quarter turn masked to 0..3, which also handles negatives:
            // -0.5 rad floors to -1, and -1 & 3 is 3. Odd quadrants use π - angle, and alpha is
            // then reduced into [0, π).
            var quadrant = (int)Math.Floor(angle / (Math.PI / 2)) & 3;
            var sign_alpha = (quadrant & 1) == 0 ? angle : Math.PI - angle;

            var alpha = (sign_alpha % Math.PI + Math.PI) % Math.PI;

            // bb_w and bb_h are the bounding box of the rotated image. gamma is measured against
            // the longer side, and x and y are each taken twice off the box to get the inner
            // rectangle.
            var bb_w = w * Math.Cos(alpha) + h * Math.Sin(alpha);
            var bb_h = w * Math.Sin(alpha) + h * Math.Cos(alpha);

            var gamma = w < h ? Math.Atan2(bb_w, bb_h) : Math.Atan2(bb_h, bb_w);

            var delta = Math.PI - alpha - gamma;

            var length = w < h ? h : w;
            var d = length * Math.Cos(alpha);
            var a = d * Math.Sin(alpha) / Math.Sin(delta);

            var y = a * Math.Cos(gamma);
            var x = y * Math.Tan(gamma);

            var newWidth = bb_w - 2 * x;
            var newHeight = bb_h - 2 * y;

            // The side that shrank by the larger fraction sets the size. For 1920 by 1080 with
            // newWidth 1500 and newHeight 900, ratioW 0.219 exceeds ratioH 0.167, so the height
            // becomes 1500 / 1920 × 1080 = 843.75, cast to 843.
            var ratioW = (w - newWidth) / w;
            var ratioH = (h - newHeight) / h;

            if (ratioW > ratioH)
            {
                newHeight = newWidth / w * h;
            }
            else
            {
                newWidth = newHeight / h * w;
            }

            return ((int)newWidth, (int)newHeight);
        }
    }
}
