/*
 * Tests the face-detection widget executor against simulated controllers. The constructor loads
 * the module into a fresh container, swaps in a file chooser and rewrites the saved calibration
 * folder. OpenWidget builds a demo setup, hands the lens, board and two cameras to the setup
 * controller resolver and opens the widget. Tests then drive the executor and read back the angles
 * the board received or the notifications raised. Face tests set a detection result keyed by model
 * file, grab a frame from the wide camera and wait for the board's Y angle.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BasicCameraModuleSdk.Device;
using BelnoVia.Tests.BelnoVia;
using BelnoVia.Tests.GenICamGardasoftSetup;
using DirectShowLib;
using EvmeVo.Dtos;
using EvmeVo.Services;
using FaceDetectionSetup.Module;
using FaceDetectionSetup.Mvvm.ViewExecutors;
using GardasoftDriverModuleSdk.Device;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Services;
using MrE2ModuleSdk.Device;
using MrE2ModuleSdk.Dto;
using OpenCvSharp.CPlusPlus;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using UltraFaceDotNet;
using Unity;
using Xunit;

namespace BelnoVia.Tests.FaceDetectionSetup
{
    /// <summary>
    /// The face-detection module loaded as the program loads it, with a setup that the demo
    /// searcher builds (lens driver, MR-E-2 board, wide and mirror camera) of simulated devices,
    /// resolved as the platform hands it over. The saved camera calibration has a focal length of
    /// 1000 px and its centre at (800, 500), so pixel (800 + 1000 x, 500 - 1000 y) is target (x, y),
    /// which the mirror, beside the wide camera, reaches at (x - 0.0182, y - 0.0151).
    /// </summary>
    [Collection("Face detection")]
    public class FaceDetectionSetupTests
    {
        /// <summary>
        /// The first line holds nine values, read as the matrix the summary describes, and the
        /// second five zeros; a first line of eight values is refused, as
        /// AMalformedCameraMatrixIsRefusedAndTheCalibrationKept shows.
        /// </summary>
        private const string Calibration = "1000, 0, 800, 0, 1000, 500, 0, 0, 1\n0, 0, 0, 0, 0\n";
        private readonly UnityContainer _container;
        private readonly GardasoftDriverDeviceController _lens = new GardasoftDriverDeviceController();
        /// <summary>
        /// Not readonly: one test replaces it with the board controller the program made, and
        /// MirrorAngles and ShowFace then read that one.
        /// </summary>
        private MrE2ForMr15Dash30DeviceController _board = new MrE2ForMr15Dash30DeviceController();
        /// <summary>
        /// The sensor yields a 1080-row, 1920-column three-channel frame so a grab reaches the
        /// detector; the faces found come from UltraFace.Faces, not from the pixels.
        /// </summary>
        private BasicCameraDeviceController _wide = new BasicCameraDeviceController { Sensor = () => new Mat(1080, 1920, MatType.CV_8UC3) };
        private readonly BasicCameraDeviceController _mirror = new BasicCameraDeviceController();
        /// <summary>
        /// Collects each notification's text and type in order; the time argument is dropped.
        /// </summary>
        private readonly List<(string text, ENotificationType type)> _notifications = new List<(string, ENotificationType)>();
        private readonly FileChooser _files = new FileChooser();

        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with a fresh container,
        /// new simulated controllers and a recreated calibration folder.
        /// </summary>
        public FaceDetectionSetupTests()
        {
            _container = SetupTestSupport.Load(new FaceDetectionSetupRegistrar(), new PollingPauseRecorder());
            _container.RegisterInstance<IFileHandlerManager>(_files);
            // Deleting the folder removes files an earlier test saved, such as the autofocus
            // calibration, so every test starts with only the camera calibration written below.
            if (Directory.Exists(Saved)) Directory.Delete(Saved, true);
            Directory.CreateDirectory(Saved);
            File.WriteAllText(Saved + "camera_calibration.csv", Calibration);
            // Clears results left by an earlier test, so a frame finds no face until ShowFace sets
            // one.
            UltraFace.Faces.Clear();
        }

        /// <summary>
        /// The current user's application data folder, so runs on one machine share these files.
        /// </summary>
        private static string Saved => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/Velrolio/Velrolio Cockpit/FaceDetection/";

        /// <summary>The demo's two video inputs, which the demo searcher finds.</summary>
        private static void PlugInTheDemoCameras()
        {
            DsDevice.Devices[FilterCategory.VideoInputDevice] = new List<DsDevice>
            {
                new DsDevice("Novatek UVC Cam A", @"\\?\usb#vid_0002#camA#{guid}"),
                new DsDevice("Novatek UVC Cam B", @"\\?\usb#vid_0002#camB#{guid}"),
            };
        }

        private IFaceDetectionWidgetViewExecutor OpenWidget()
        {
            PlugInTheDemoCameras();
            // Result waits for the search synchronously, and First takes setup 1 of the two input
            // orderings; each pair is type then serial, made into a COM record on port 1.
            var setup = new FaceDetectionDemoSearcher().GetSetups(new[] { ("Gardasoft-Driver", "G1"), ("MR-E-2", "B1") }
                .Select(board => new DeviceDetailDto(new ComPort(1), new ElectronicItemState(board.Item2, new ElectronicProperties(new ElectronicType(board.Item1), board.Item2))))
                .ToList(), new List<EthernetDeviceDetailDto>(), 0).Result.First();
            // The program hands over the boards' controllers, then the setup's other devices (wide camera first).
            _container.Resolve<ISetupControllerResolver>().Resolve(setup.ElectronicItem.Id, setup.ElectronicItem.Properties,
                setup.ComDevices.Select(device => device.ElectronicItem.Id).ToList(), _lens, _board, _wide, _mirror);
            return OpenWidget(_container.Resolve<IFaceDetectionWidgetViewExecutor>(), setup.ElectronicItem.Id);
        }

        private IFaceDetectionWidgetViewExecutor OpenWidget(IFaceDetectionWidgetViewExecutor executor, EntityId setupId)
        {
            executor.WidgetId = new WidgetId(new EntityId(100, "Widget"), setupId, null, null);
            // Subscribing before WidgetOpen catches notifications raised while the widget opens.
            executor.ShowNotificationEvent += (text, type, time) => _notifications.Add((text, type));
            executor.WidgetOpen();
            return executor;
        }

        private (float x, float y) MirrorAngles => (_board.InputSignalAngle[EAxis.XAxis], _board.InputSignalAngle[EAxis.YAxis]);

        private void AssertMirrorAt(float x, float y)
        {
            // Both values are rounded to three decimal places before comparing.
            Assert.Equal(x, MirrorAngles.x, 3);
            Assert.Equal(y, MirrorAngles.y, 3);
        }

        /// <summary>Shows a frame to the wide camera, whose face the detector finds in the background.</summary>
        private void ShowFace(string model, float x1, float y1, float x2, float y2)
        {
            // The model file is the key, so it must be the file the executor loads for the chosen
            // model or no face is found.
            UltraFace.Faces[model] = new[] { new FaceInfo { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2 } };
            // Cleared so the wait below sees only angles this frame produces, and so a test can
            // check that none came.
            _board.InputSignalAngle.Clear();
            try
            {
                _wide.Grab();
            }
            catch (Exception)
            {
                // The live view's bitmap is WPF, which does not run here; detection has started before.
            }

            // Polls every 10 ms for up to 200 tries, about two seconds, until the Y axis is
            // written; if none comes, ShowFace returns anyway and the caller's assertion decides.
            for (var i = 0; i < 200 && !_board.InputSignalAngle.ContainsKey(EAxis.YAxis); i++) Thread.Sleep(10);
        }

        private const string Rfb = "Modules\\FaceDetectionSetup\\Resources\\RFB-320.bin", Slim = "Modules\\FaceDetectionSetup\\Resources\\slim_320.bin";

        [Fact]
        public void OpeningTheWidgetStartsBothCamerasSetsTheMirrorPidAndLoadsTheSavedCalibration()
        {
            var executor = OpenWidget();

            Assert.True(_wide.IsRunning && _mirror.IsRunning);
            Assert.Equal(new[] { (20f, 0f, 1000f), (20f, 0f, 1000f) }, new[] { EAxis.XAxis, EAxis.YAxis }.Select(axis => _board.AnglePid[axis]));
            // The calibration's centre is straight ahead of the wide camera.
            executor.MoveMirrorToClickedPosition(800, 500);
            AssertMirrorAt(-0.0153f, -0.0177f);
        }

        /// <summary>
        /// The setup of the Gardasoft board, the MR-E-2 and the demo cameras, connected as the program
        /// connects the dialog's choice, follows a face through the controllers the program made.
        /// </summary>
        [Fact]
        public async Task ADetectedFaceMovesTheMirrorOfASetupConnectedFromTheDialogToItsCentre()
        {
            PlugInTheDemoCameras();
            var program = Program.Start();
            // The setup's ComDevices hold the driver then the board, and OtherSetupDevices begins
            // with the wide camera, which is why the indexes below pick those controllers.
            var setup = await program.ConnectSetup(found => found.ElectronicItem.Properties.Type.Type == "FaceDetectionSetup");
            _board = program.Controller<MrE2ForMr15Dash30DeviceController>(setup.ComDevices[1].ElectronicItem);
            _wide = program.Controller<BasicCameraDeviceController>(setup.OtherSetupDevices[0].ElectronicItem);
            // Given the same frame source as the field's camera so a grab reaches the detector
            // here too.
            _wide.Sensor = () => new Mat(1080, 1920, MatType.CV_8UC3);
            var executor = OpenWidget(program.Resolve<IPlatformContextResolver>().Resolve<IFaceDetectionWidgetViewExecutor>(setup.ElectronicItem.Properties.Type),
                setup.ElectronicItem.Id);
            executor.SetFaceDetectionEnabled(true);

            // The face's centre (1100, 700) is target (0.3, -0.2): the mirror at 45° about y sends
            // the beam to (0.2818, -0.2151) when its normal bisects the beam and that direction.
            ShowFace(Rfb, 1050, 650, 1150, 750);

            AssertMirrorAt(0.2181f, -0.3003f);
            // Both checks show the executor switched the board to software-driven angle control
            // before writing angles.
            Assert.Equal(EMrE2ControlModeSystems.AngleControl, _board.ControlMode[EAxis.XAxis]);
            Assert.Equal(EmrE2InputStageSystems.Software, _board.InputStage[EAxis.YAxis]);
        }

        [Fact]
        public void AClickAimsTheMirrorAndPausesFaceFollowing()
        {
            var executor = OpenWidget();
            executor.SetFaceDetectionEnabled(true);

            // Pixel (600, 400) is target (-0.2, 0.1) by the calibration's mapping.
            executor.MoveMirrorToClickedPosition(600, 400);
            AssertMirrorAt(-0.1860f, 0.0911f);
            ShowFace(Rfb, 1050, 650, 1150, 750);

            // Empty because ShowFace cleared the angles and the paused follower wrote none within
            // the wait.
            Assert.Empty(_board.InputSignalAngle);
        }

        [Fact]
        public void AMoveWithoutAutofocusAimsTheMirrorWhereAnAutofocusedMoveAimsIt()
        {
            var executor = OpenWidget();
            // Angles are recorded with autofocus on and the same click repeated with it off; only
            // mirror angles are compared.
            executor.SetAutofocuEnabled(true);
            executor.MoveMirrorToClickedPosition(600, 400);
            var autofocused = MirrorAngles;

            executor.SetAutofocuEnabled(false);
            executor.MoveMirrorToClickedPosition(600, 400);

            AssertMirrorAt(autofocused.x, autofocused.y);
        }

        [Fact]
        public void AClickOutsideTheMirrorsReachIsRefused()
        {
            var executor = OpenWidget();

            // Pixel (100, 100) is target (-0.7, 0.4), beyond the mirror's reach, so one error is
            // raised and no angle is written.
            executor.MoveMirrorToClickedPosition(100, 100);

            Assert.Equal((global::FaceDetectionSetup.Resources.Localization.OutisedeOfAccessibleRegionError, ENotificationType.Error), _notifications.Single());
            Assert.Empty(_board.InputSignalAngle);
        }

        [Fact]
        public void ACameraMatrixLoadedFromCsvIsUsedAndKeptForTheNextOpeningInAnyCulture()
        {
            var executor = OpenWidget();
            // This matrix moves the centre to (600, 400), so the click at (600, 400) below must
            // give the angles the saved centre gave at (800, 500).
            _files.Path = Csv("1000, 0, 600.0, 0, 1000, 400.0, 0, 0, 1\n0, 0, 0, 0, 0\n");

            // Menu item 99 loads a camera matrix; under de-DE the decimal separator is a comma, so
            // 600.0 must still be read as six hundred.
            InCulture("de-DE", () => executor.ExecuteMenuItem(99));

            Assert.Equal(ENotificationType.Success, _notifications.Single().type);
            // The chosen file's text is saved unchanged for the next opening.
            Assert.Equal(File.ReadAllText(_files.Path), File.ReadAllText(Saved + "camera_calibration.csv"));
            executor.MoveMirrorToClickedPosition(600, 400);
            AssertMirrorAt(-0.0153f, -0.0177f);
        }

        [Fact]
        public void AutofocusParametersFromCsvAreKeptForTheNextOpeningAndACancelledChoiceChangesNothing()
        {
            var executor = OpenWidget();
            // Menu item 98 loads autofocus parameters: five values succeed, a null path, which the
            // chooser returns for a cancelled dialog, raises nothing, and three values raise an
            // error and leave the saved file as the first load wrote it.
            _files.Path = Csv("20, 1.5, 2.5, 0.5, 0.1\n");
            executor.ExecuteMenuItem(98);
            _files.Path = null;
            executor.ExecuteMenuItem(98);
            _files.Path = Csv("20, 1.5, 2.5\n");
            executor.ExecuteMenuItem(98);

            Assert.Equal(new[] { ENotificationType.Success, ENotificationType.Error }, _notifications.Select(notification => notification.type).ToArray());
            Assert.Equal("20, 1.5, 2.5, 0.5, 0.1\n", File.ReadAllText(Saved + "autofocus_calibration.csv"));
        }

        [Fact]
        public void AMalformedCameraMatrixIsRefusedAndTheCalibrationKept()
        {
            var executor = OpenWidget();
            // Eight values in the first line instead of nine; the centre click afterwards proves
            // the saved calibration still holds.
            _files.Path = Csv("1000, 0, 600, 0, 1000, 400, 0, 1\n0, 0, 0, 0, 0\n");

            executor.ExecuteMenuItem(99);

            Assert.Equal((global::FaceDetectionSetup.Resources.Localization.CalibrationLoadedFailed, ENotificationType.Error), _notifications.Single());
            executor.MoveMirrorToClickedPosition(800, 500);
            AssertMirrorAt(-0.0153f, -0.0177f);
        }

        [Fact]
        public void TheSettingsShiftTheTargetAndChooseTheFaceModel()
        {
            var executor = OpenWidget();
            executor.SetFaceDetectionEnabled(true);
            // Menu item 97 opens the settings.
            executor.ExecuteMenuItem(97);
            Assert.True(executor.Model.SettingsOpen);

            // With an x offset of 0.3, a face centred at (800, 700), target (0, -0.2), is aimed
            // where the first face test's (1100, 700) was, hence the same expected angles.
            executor.SetCalibrationOffsets(0.3, 0);
            // Model 1 is the one loaded from the slim file, the key ShowFace uses below.
            executor.SetFaceDetectionModel(1);
            executor.SetSettingsOpen(false);

            ShowFace(Slim, 750, 650, 850, 750);
            AssertMirrorAt(0.2181f, -0.3003f);
            Assert.True(executor.Model.FaceDetectionEnabled);
        }

        [Fact]
        public void ClosingTheWidgetStopsTheCamerasAndReopeningRestartsThemWithTheMirrorPid()
        {
            var executor = OpenWidget();
            // Changing the P gain before closing lets the reopen show that the PID is written
            // again.
            _board.WriteControlModeAnglePidPGain(EAxis.XAxis, 5);

            executor.WidgetClose();
            Assert.False(_wide.IsRunning || _mirror.IsRunning);
            executor.WidgetReopen();

            Assert.True(_wide.IsRunning && _mirror.IsRunning);
            Assert.Equal((20f, 0f, 1000f), _board.AnglePid[EAxis.XAxis]);
        }

        private static void InCulture(string name, Action action)
        {
            // The culture is restored in finally so a failing action cannot leave the thread in
            // another culture for later tests.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
            try
            {
                action();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        private static string Csv(string text)
        {
            // GetTempFileName creates an empty file and returns its path, which the text then
            // fills.
            var path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Answers every open dialog with Path, so setting it to null acts as a cancelled choice;
        /// save and folder dialogs always return null.
        /// </summary>
        private class FileChooser : IFileHandlerManager
        {
            public string Path { get; set; }
            public string GetFilePathWithOpenFileDialog(string extension, string filter) => Path;
            public string GetFilePathWithSaveFileDialog(string fileName, string extension, string filter) => null;
            public string GetFolderPath() => null;
        }
    }

    /// <summary>
    /// The face tests run alone, after the others: the live view's WPF bitmap fails to load under
    /// Mono, and the demo searcher reads the simulated video inputs that other tests set too.
    /// </summary>
    [CollectionDefinition("Face detection", DisableParallelization = true)]
    public class FaceDetectionCollection
    {
    }
}
