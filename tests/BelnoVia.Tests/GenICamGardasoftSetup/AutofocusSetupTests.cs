using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BelnoVia.Tests.BelnoVia;
using BGAPI2;
using ElE4ModuleSdk.Device;
using EvmeVo.Dtos;
using EvmeVo.Services;
using GardasoftDriverModuleSdk.Device;
using GeneralModuleCore.Services;
using GeneralModuleUi.Dto;
using GeneralModuleUi.Services;
using GenICamGardasoftSetup.Module;
using GenICamGardasoftSetup.Mvvm.Models;
using GenICamGardasoftSetup.Mvvm.ViewExecutors;
using GenICamGardasoftSetup.Mvvm.ViewModels;
using GenICamModuleSdk.Device;
using OpenCvSharp.CPlusPlus;
using OptoProductModuleApi.Device;
using OptoProductModuleApi.Dtos;
using Unity;
using Xunit;

namespace BelnoVia.Tests.GenICamGardasoftSetup
{
    /// <summary>
    /// The autofocus module loaded as the program loads it, with a setup of a simulated camera and
    /// lens resolved as the platform hands it over. The camera sees a pattern that is sharpest when
    /// the lens is at Target and blurs away from it.
    /// </summary>
    public class AutofocusSetupTests
    {
        private const int Width = 128, Height = 96;
        private readonly PollingPauseRecorder _polling = new PollingPauseRecorder();
        private readonly UnityContainer _container;
        private readonly GenICamDeviceController _camera = new GenICamDeviceController();
        private readonly List<(string text, ENotificationType type)> _notifications = new List<(string, ENotificationType)>();
        private readonly EntityId _cameraId = new EntityId(11, "Camera"), _lensId = new EntityId(12, "Lens");

        public AutofocusSetupTests()
        {
            _container = SetupTestSupport.Load(new GenICamGardasoftSetupRegistrar(), _polling);
        }

        private static Func<Mat> Sensor(Func<float> lensValue, float target)
        {
            // A fixed seed gives the same pattern on every run.
            var random = new Random(1);
            var sharp = Enumerable.Range(0, Width * Height).Select(_ => (double)random.Next(256)).ToArray();
            // Each blurred pixel is the mean of its 5×5 neighbourhood, with indices clamped at the
            // frame edges.
            var blurred = sharp.Select((_, i) => Enumerable.Range(-2, 5).SelectMany(dy => Enumerable.Range(-2, 5).Select(dx =>
                sharp[Math.Min(Height - 1, Math.Max(0, i / Width + dy)) * Width + Math.Min(Width - 1, Math.Max(0, i % Width + dx))])).Average()).ToArray();
            return () =>
            {
                // The weight falls off as a Gaussian of the lens offset, with width 0.75·|target|.
                // For target 1.13 it is 1 at 1.13 and e⁻¹ ≈ 0.37 at 1.13 ± 0.85.
                var weight = Math.Exp(-Math.Pow((lensValue() - target) / (0.75 * Math.Abs(target)), 2));
                // Capped at 200, so the pattern stays clear of the all-255 frame used for
                // over-exposure.
                var pixels = sharp.Select((s, i) => (byte)Math.Min(200, weight * s + (1 - weight) * blurred[i])).ToArray();
                return new Mat(Height, Width, MatType.CV_8UC1, pixels);
            };
        }

        private IAutoFocusWidgetViewExecutor OpenWidget(ISpecificDeviceController lens, Func<float> lensValue, float target)
        {
            _camera.Sensor = Sensor(lensValue, target);
            var setupId = new EntityId(7, "Autofocus setup");
            _container.Resolve<ISetupControllerResolver>().Resolve(setupId, new ElectronicProperties(new ElectronicType("GenICamGardasoftSetup"), "GenICamGardasoftSetup1"),
                new List<EntityId> { _cameraId, _lensId }, _camera, lens);
            return OpenWidget(_container.Resolve<IAutoFocusWidgetViewExecutor>(), setupId);
        }

        private IAutoFocusWidgetViewExecutor OpenWidget(IAutoFocusWidgetViewExecutor executor, EntityId setupId)
        {
            executor.WidgetId = new WidgetId(new EntityId(100, "Widget"), setupId, null, null);
            executor.ShowNotificationEvent += (text, type, time) => _notifications.Add((text, type));
            // These are set as the view sets them before a run.
            executor.SetPixelSizeLimits();
            executor.SetRangeValues();
            return executor;
        }

        private static AutoFocusWidgetModel Run(IAutoFocusWidgetViewExecutor executor, float min, float max, float fine, float coarse,
            string savePath = null, EAutofocusSavingOptions saving = EAutofocusSavingOptions.None, int width = 64)
        {
            var done = new ManualResetEventSlim();
            // ButtonEnabled turning true marks the end of a run. Each Run adds a handler, and
            // older handlers only set their own event.
            executor.OnModelChange += model => { if (model.ButtonEnabled) done.Set(); };
            // The width defaults to 64, below the 80-pixel minimum set in the refusal test.
            executor.StartAutofocus(32, 16, width, 64, 0, min, max, fine, coarse, savePath, saving);
            // A hang fails after 60 s rather than blocking the test run.
            Assert.True(done.Wait(TimeSpan.FromSeconds(60)));
            return executor.Model;
        }

        /// <summary>
        /// The setup of the found camera and Gardasoft board, connected as the program connects the
        /// dialog's choice, focuses through the controllers the program made for them.
        /// </summary>
        [Fact]
        public async Task AutofocusOfASetupConnectedFromTheDialogLeavesTheLensAtTheSharpestFocalPower()
        {
            var camera = new BGAPI2.Device { Id = "cam1", Vendor = "Vendor", Model = "M", SerialNumber = "CAM1", TLType = "USB3" };
            var system = new BGAPI2.System { DisplayName = "Producer" };
            system.Interfaces["usb"] = new Interface { Devices = { ["cam1"] = camera } };
            SystemList.Instance["Producer"] = system;
            var program = Program.Start();
            try
            {
                var setup = await program.ConnectSetup(found => found.ElectronicItem.Properties.Type.Type == "GenICamGardasoftSetup"
                    && found.ComDevices.Single().ElectronicItem.Properties.Type.Type == "Gardasoft-Driver");
                var lens = program.Controller<GardasoftDriverDeviceController>(setup.ComDevices.Single().ElectronicItem);
                // The program's camera is focused by the program's lens, sharpest at 1.13.
                program.Controller<GenICamDeviceController>(setup.EthernetDevices.Single().ElectronicItem).Sensor = Sensor(() => lens.FocalPower, 1.13f);
                // The recorder replaces the module's pause manager, so the pauses in this run are
                // recorded.
                program.Resolve<ModuleContextDto>(setup.ElectronicItem.Properties.Type.Type).Context.RegisterInstance<IPollingPauseManager>(_polling);
                var executor = OpenWidget(program.Resolve<IPlatformContextResolver>().Resolve<IAutoFocusWidgetViewExecutor>(setup.ElectronicItem.Properties.Type),
                    setup.ElectronicItem.Id);

                var model = Run(executor, -1, 2, 0.04f, 0.4f);

                Assert.Empty(_notifications);
                Assert.InRange(lens.FocalPower, 1.09, 1.17);
                // Eight coarse images and 21 fine images, with one plot value each.
                Assert.Equal(21, model.FineSweepPlotValues.Count);
                Assert.Equal(8 + 21, model.RealPlotValues.Count);
                // The lens is paused before the camera.
                Assert.Equal(new[] { setup.ComDevices.Single().ElectronicItem.Id, setup.EthernetDevices.Single().ElectronicItem.Id }, _polling.Paused);
            }
            finally
            {
                SystemList.Instance.Clear();
            }
        }

        [Fact]
        public void AutofocusInCurrentSweepsTheLensCurrent()
        {
            var lens = new ElE4DeviceController();
            // The current is read in thousandths, so target 100 is a current of 0.1.
            var executor = OpenWidget(lens, () => lens.Current * 1000, 100);
            executor.SetIsCurrent(true);

            var model = Run(executor, -150, 150, 4, 40);

            Assert.InRange(model.BestFocus, 96, 104);
            // Sweeping the current leaves the focal power untouched.
            Assert.Equal(0, lens.FocalPower);
        }

        [Fact]
        public void AnOverExposedRegionIsReported()
        {
            var lens = new GardasoftDriverDeviceController();
            var executor = OpenWidget(lens, () => lens.FocalPower, 1.13f);
            _camera.Sensor = () => new Mat(Height, Width, MatType.CV_8UC1, Enumerable.Repeat((byte)255, Width * Height).ToArray());

            Run(executor, -1, 2, 0.04f, 0.4f);

            Assert.Equal((GeneralAutofocusSetup.Resources.Localization.Localization.AutofocusWidgetView_OverExposureError, ENotificationType.Warning), _notifications.Single());
        }

        [Fact]
        public void ARegionOutsideTheCameraLimitsIsRefused()
        {
            // The 64-pixel width asked for falls below this minimum.
            _camera.WidthMin = 80;
            var lens = new GardasoftDriverDeviceController();
            var executor = OpenWidget(lens, () => lens.FocalPower, 1.13f);

            var model = Run(executor, -1, 2, 0.04f, 0.4f);

            Assert.Equal(("The focus area must be from 80 x 16 to 1920 x 1200 pixels.", ENotificationType.Error), _notifications.Single());
            // A refused region pauses nothing and leaves the lens where it was.
            Assert.Empty(_polling.Paused);
            Assert.Equal(0, lens.FocalPower);
        }

        [Fact]
        public void TheResultImageAndAllSweepImagesAreSaved()
        {
            var lens = new GardasoftDriverDeviceController();
            var executor = OpenWidget(lens, () => lens.FocalPower, 1.13f);
            // GDI+ saves "folder\\AutofocusResult.png" as written, which on Linux is a file beside the folder.
            var parent = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var folder = Directory.CreateDirectory(Path.Combine(parent, "images")).FullName;

            Run(executor, -1, 2, 0.04f, 0.4f, folder, EAutofocusSavingOptions.SaveResult);
            Assert.Single(Directory.GetFiles(parent, "*AutofocusResult.png", SearchOption.AllDirectories));
            Run(executor, -1, 2, 0.04f, 0.4f, folder, EAutofocusSavingOptions.SaveAllImages);
            // One image for each of the 8 + 21 sweep steps.
            Assert.Equal(8 + 21, Directory.GetFiles(folder).Length);
            Assert.Empty(_notifications);
        }

        [Fact]
        public void TheChosenSaveFolderIsRememberedForTheNextWidget()
        {
            _container.RegisterInstance<IFileHandlerManager>(new FolderChooser());
            var lens = new GardasoftDriverDeviceController();
            var executor = OpenWidget(lens, () => lens.FocalPower, 1.13f);

            Assert.Equal("/data/autofocus", executor.SelectSavingFolder());
            // A new executor reads the folder that the first one saved.
            Assert.Equal("/data/autofocus", _container.Resolve<IAutoFocusWidgetViewExecutor>().LoadPathFromFile());
        }

        [Fact]
        public void TheMenuItemReadsTheCurrentRangeAgainFromTheLens()
        {
            var lens = new ElE4DeviceController();
            var executor = OpenWidget(lens, () => lens.Current, 0.1f);
            Assert.True(executor.IsCurrentAvailable());
            // The maximum changes after opening; the menu item must read it again.
            lens.MaximumCurrent = 180;

            executor.ExecuteMenuItem(executor.Model.ActionList.Single().Id);

            Assert.True(executor.Model.UpdateCurrentRange);
            Assert.Equal((-250f, 180f), executor.GetCurrentRangeValues());
        }

        [Fact]
        public void ALensWithoutCurrentRangeOffersNoCurrentMode()
        {
            // A zero minimum and maximum mean the lens offers no current range.
            var lens = new GardasoftDriverDeviceController { MinimumCurrent = 0, MaximumCurrent = 0 };
            var executor = OpenWidget(lens, () => lens.FocalPower, 1.13f);

            Assert.False(executor.IsCurrentAvailable());
            Assert.Empty(executor.Model.ActionList);
        }

        [Fact]
        public void LengthAndMagnificationAreTheLineLengthDividedByTheOther()
        {
            var lens = new GardasoftDriverDeviceController();
            var executor = OpenWidget(lens, () => lens.FocalPower, 1.13f);

            // The line length is √(3000² + 4000²) = 5000, and 5000 / 2 = 2500. For the
            // magnification, √(30² + 40²) = 50, and 50 / 100 = 0.5.
            Assert.Equal(2500, executor.CalculateLengthOfObject(3000, 4000, 2));
            Assert.Equal(0.5, executor.CalculateMag(30, 40, 100));
        }

        [Fact]
        public void ClosingTheWidgetStopsTheLiveViewAndReopeningRestartsIt()
        {
            var lens = new GardasoftDriverDeviceController();
            var executor = OpenWidget(lens, () => lens.FocalPower, 1.13f);
            // Opening the widget starts the live view.
            Assert.True(_camera.IsShooting);

            executor.WidgetClose();
            Assert.False(_camera.IsShooting);
            executor.WidgetReopen();
            Assert.True(_camera.IsShooting);
        }

        private class FolderChooser : IFileHandlerManager
        {
            public string GetFilePathWithOpenFileDialog(string extension, string filter) => null;
            public string GetFilePathWithSaveFileDialog(string fileName, string extension, string filter) => null;
            public string GetFolderPath() => "/data/autofocus";
        }
    }
}
