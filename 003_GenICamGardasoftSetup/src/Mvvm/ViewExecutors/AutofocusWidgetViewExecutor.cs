/*
 * Drives the autofocus widget. It validates a focus area, runs the autofocus service on a
 * background task with polling paused, optionally saves a result image, and turns the service's
 * results into rounded, thinned plot points. Every member works on one shared Model and publishes
 * it through PropagateModelChange, and most look up the controller afresh by the widget's
 * electronic id. SetPixelSizeLimits must run before StartAutofocus, and SetRangeValues starts the
 * live view.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using GenICamGardasoftSetup.Resources;
using GenICamGardasoftSetup.Holders;
using GenICamGardasoftSetup.Module;
using GenICamGardasoftSetup.Mvvm.Models;
using GeneralAutofocusSetup.Device;
using GeneralAutofocusSetup.Services;
using GeneralModuleCore.Services;
using GeneralModuleUi.Mvvm.Module.Model;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using GeneralModuleUi.Mvvm.Platform;
using GeneralModuleUi.Holders;
using GeneralModuleUi.Services;
using GenICamGardasoftSetup.Mvvm.ViewModels;
using GenICamModuleSdk.Device;
using LiveCharts.Defaults;
using OpenCvSharp;
using OpenCvSharp.CPlusPlus;
using OpenCvSharp.Extensions;
using OptoProductModuleApi.Dtos;
using Unity;

namespace GenICamGardasoftSetup.Mvvm.ViewExecutors {
    public class AutoFocusWidgetViewExecutor : AbstractWidgetViewExecutor<AutoFocusWidgetModel>, IAutoFocusWidgetViewExecutor {
        [Dependency]
        public IGenICamGardasoftSetupControllerHolder ControllerHolder { private get; set; }

        [Dependency]
        public IFileHandlerManager FileHandlerManager { private get; set; }

        [Dependency]
        public IAutofocusServiceManager AutofocusService { private get; set; }

        [Dependency]
        public IPollingPauseManager PollingPauseManager { private get; set; }

        [Dependency]
        public IRequiredElectronicsHolder RequiredElectronicsHolder { private get; set; }

        /// <summary>
        /// Seeds the model with an empty action list, best focus 0, the start button enabled, empty
        /// plot lists and no pending plot update, so the view can bind before any run.
        /// </summary>
        public override void PostConstructor() {
            Model = new AutoFocusWidgetModel(new ActionButtonContextMenuItem[] { },
                0,
                true, 
                new List<ObservablePoint>(),
                new List<ObservablePoint>(),
                new List<ObservablePoint>(),
                false,
                new List<ObservablePoint>(),
                false);
        }

        /// <summary>
        /// Id 1 is the menu item added by IsCurrentAvailable; it asks the view to re-read the
        /// current range. Other ids are ignored.
        /// </summary>
        public override void ExecuteMenuItem(int actionItemId) {
            switch (actionItemId) {
                case 1:
                    SetUpdateCurrentRange(true);
                    break;
            }
        }

        /// <summary>
        /// The button is disabled and published before the check, so no second start can be
        /// requested meanwhile. The sweep deltas are stored because GetPointsNumberModifier reads
        /// them when results are plotted. The method returns at once, and results reach the view
        /// only through later model publications.
        /// </summary>
        public void StartAutofocus(int focusPointX, int focusPointY, int pixelWidth, int pixelHeight, int settleTime, float minFocalPower, float maxFocalPower, float fineSweepDelta, float coarseSweepDelta, string savePath, EAutofocusSavingOptions savingOption) {
            Model.CoarseSweepDelta = coarseSweepDelta;
            Model.FineSweepDelta = fineSweepDelta;
            Model.ButtonEnabled = false;
            PropagateModelChange(Model);

            // Both sides must lie inside the inclusive limits stored by SetPixelSizeLimits. For
            // example, with widths 16 to 2048, a width of 8 or of 4096 fails. If the limits were
            // never set they are all 0, so any positive size fails. On rejection the button is
            // re-enabled.
            if (pixelHeight < Model.MinimumPixelHeight || pixelWidth < Model.MinimumPixelWidth || pixelHeight > Model.MaximumPixelHeight || pixelWidth > Model.MaximumPixelWidth) {
                ShowNotification(string.Format(Localization.AutofocusWidgetView_AreaSizeError, Model.MinimumPixelWidth, Model.MinimumPixelHeight, Model.MaximumPixelWidth, Model.MaximumPixelHeight), ENotificationType.Error);
                Model.ButtonEnabled = true;
                PropagateModelChange(Model);
                return;
            }
                
            Stopwatch stopwatch = new Stopwatch();
            Task.Run(() => {
                // Polling stays paused on every required electronics entry for the whole run, and
                // the finally block restarts it whether the run succeeds or throws.
                foreach (EntityId id in RequiredElectronicsHolder.GetRequiredElectronics()) PollingPauseManager.PausePolling(id);
                IGenICamGardasoftController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
                try {
                    stopwatch.Start();
                    // The service gets callbacks instead of values: one grabs a frame, cropped in
                    // software when SkipImageCropOnCamera is set, and one moves the lens. The save
                    // path goes to the service only for SaveAllImages.
                    AutofocusResults autofocus = AutofocusService.Autofocus(new AutofocusParameters(
                        controller.GenICamController,
                        controller.LensDriver,
                        () => GetImage(controller.GenICamController, pixelWidth, pixelHeight, focusPointX, focusPointY, Model.SkipImageCropOnCamera),
                        focusPointX,
                        focusPointY,
                        pixelWidth,
                        pixelHeight,
                        value => SetDiopterValue(controller.LensDriver, value),
                        settleTime,
                        minFocalPower,
                        maxFocalPower,
                        fineSweepDelta,
                        coarseSweepDelta,
                        savingOption == EAutofocusSavingOptions.SaveAllImages ? savePath : null,
                        Model.SkipImageCropOnCamera)
                    );
                    // Stopping here keeps the saving step out of the measured time.
                    stopwatch.Stop();
                    // SaveResult with a path stores one picture of the final state. The crop is
                    // reset to full frame, and the frame is converted to 8-bit grayscale if
                    // needed, then written as AutofocusResult.png in the folder.
                    if (savingOption == EAutofocusSavingOptions.SaveResult && savePath != null) {
                        ResetCameraProperties(controller);
                        Mat image = GetImage(controller.GenICamController);
                        if (!image.Type().Equals(MatType.CV_8UC1)) {
                            Mat matImageConverted = new Mat();
                            Cv2.CvtColor(image, matImageConverted, ColorConversion.BgrToGray);
                            Bitmap bitmapImage = BitmapConverter.ToBitmap(matImageConverted);
                            bitmapImage.Save(savePath + "\\AutofocusResult.png");
                        }
                        else {
                            Bitmap bitmapImage = BitmapConverter.ToBitmap(image);
                            bitmapImage.Save(savePath + "\\AutofocusResult.png");
                        }
                    }
                    // Runs after saving, so a save failure jumps to the catch and leaves the
                    // previous plots in place.
                    UpdateModel(autofocus);
                } 
                catch (Exception exception) {
                    HandleException(exception);
                }
                finally {
                    // The stopwatch is still running here only when the service call threw.
                    if(stopwatch.IsRunning) stopwatch.Stop();
                    UpdateElapsed(stopwatch);
                    // The camera is reset on every path, so the live view returns to full frame
                    // even after a failure; on the SaveResult path this is the second reset.
                    ResetCameraProperties(controller);
                    foreach (EntityId id in RequiredElectronicsHolder.GetRequiredElectronics()) PollingPauseManager.RestartPolling(id);
                }
            });
        }

        /// <summary>
        /// In current mode the sweep value is divided by 1000 before SetCurrent, so 150 becomes
        /// 0.15. Otherwise it goes to SetDiopter unchanged. IsCurrent is read on each call.
        /// </summary>
        private void SetDiopterValue(IGeneralSetupLensDriver controller, float value) {
            if (Model.IsCurrent)
                controller.SetCurrent(value / 1000);
            else
                controller.SetDiopter(value);
        }

        /// <summary>
        /// With default arguments it returns the full frame. When software cropping is on and both
        /// sizes are non-zero, it returns rows offsetY to offsetY+height and columns offsetX to
        /// offsetX+width. For example, offset (100, 50) and size 200x100 give rows 50 to 150 and
        /// columns 100 to 300.
        /// </summary>
        private Mat GetImage(IGenICamDeviceController cameraController, int width = 0, int height = 0, int offsetX = 0, int offsetY = 0, bool skipImageCropOnCamera = false) {
            Mat mat = cameraController.GetMatImage();
            if (skipImageCropOnCamera && width != 0 && height != 0) {
                return mat.SubMat(offsetY, offsetY + height, offsetX, offsetX + width);
            }
            else
                return mat;
        }

        private void UpdateElapsed(Stopwatch stopwatch) {
            Model.TimeNeededMiliseconds = stopwatch.ElapsedMilliseconds;
            Model.ButtonEnabled = true;
            PropagateModelChange(Model);
        }

        /// <summary>
        /// BestFocus is rounded and stored before the plot points are built, because
        /// GetPointsNumberModifier thins the curve around Model.BestFocus.
        /// </summary>
        private void UpdateModel(AutofocusResults autofocus) {
            Model.BestFocus = (float)Math.Round(autofocus.BestFocus, 3);
            UpdatePlotValues(autofocus);
            UpdateMeasuredValuesInPlot(autofocus);
            Model.UpdatePlots = true;
            PropagateModelChange(Model);
            Model.UpdatePlots = false;
        }

        /// <summary>
        /// Restores full-frame size and offset through the service's MaintainExposureTime wrapper,
        /// then restarts continuous acquisition for the live view.
        /// </summary>
        private void ResetCameraProperties(IGenICamGardasoftController controller) {
            AutofocusService.MaintainExposureTime(controller.GenICamController, () => controller.GenICamController.ResetPixelSizeAndOffset());
            controller.GenICamController.ContinuousShot();
        }

        private void HandleException(Exception exception) {
            if (exception is OverExposureException) ShowNotification(GeneralAutofocusSetup.Resources.Localization.Localization.AutofocusWidgetView_OverExposureError, ENotificationType.Warning);
            else ShowNotification(GeneralAutofocusSetup.Resources.Localization.Localization.AutofocusWidgetView_AutofocusFailed, ENotificationType.Error);
        }

        /// <summary>
        /// Copies the fine-sweep and contrast samples into fresh lists, rounding both coordinates
        /// to three decimals, so 1.23456 becomes 1.235. Each loop indexes two lists by the count of
        /// one, so the paired lists must be equally long.
        /// </summary>
        private void UpdateMeasuredValuesInPlot(AutofocusResults autofocus) {
            Model.FineSweepPlotValues = new List<ObservablePoint>();
            for (int i = 0; i < autofocus.FineSweepPoints.OpticalPower.Count; i++) {
                ObservablePoint point = new ObservablePoint {
                    X = (Math.Round(autofocus.FineSweepPoints.OpticalPower[i] * 1000)) / 1000,
                    Y = (Math.Round(autofocus.FineSweepPoints.Contrast[i] * 1000)) / 1000
                };
                Model.FineSweepPlotValues.Add(point);
            }

            Model.RealPlotValues = new List<ObservablePoint>();
            for (int i = 0; i < autofocus.FftContrastPoints.Contrast.Count; i++) {
                ObservablePoint point = new ObservablePoint {
                    X = (Math.Round(autofocus.FftContrastPoints.OpticalPower[i] * 1000)) / 1000,
                    Y = (Math.Round(autofocus.FftContrastPoints.Contrast[i] * 1000)) / 1000
                };
                Model.RealPlotValues.Add(point);
            }
        }

        /// <summary>
        /// Walks the fitted curve with a variable step: dense near the best focus and sparse far
        /// from it, which keeps the plotted point count small.
        /// </summary>
        private void UpdatePlotValues(AutofocusResults autofocus) {
            Model.PlotPoints = new List<ObservablePoint>();
            for (int i = 0; i < autofocus.FittedPlotValues.OpticalPower.Count; i += GetPointsNumberModifier(autofocus.FittedPlotValues.OpticalPower[i])) {
                Model.PlotPoints.Add(new ObservablePoint {
                    X = (Math.Round(autofocus.FittedPlotValues.OpticalPower[i] * 1000)) / 1000,
                    Y = (Math.Round(autofocus.FittedPlotValues.Contrast[i] * 1000)) / 1000
                });
            }
        }

        /// <summary>
        /// Returns the index step for a point, using nested exclusive windows around
        /// Model.BestFocus. With best focus 2.0, coarse delta 0.4 and fine delta 0.05, values in
        /// (1.9375, 2.0625) step by 1, values in (1.72, 2.28) by 5, values in (1.5, 2.5) by 10, and
        /// all others by 100.
        /// </summary>
        private int GetPointsNumberModifier(double value) {
            if (value > Model.BestFocus - Model.CoarseSweepDelta * 1.25 && value < Model.BestFocus + Model.CoarseSweepDelta * 1.25) {
                if (value > Model.BestFocus - Model.CoarseSweepDelta * 0.7 && value < Model.BestFocus + Model.CoarseSweepDelta * 0.7) {
                    if (value > Model.BestFocus - Model.FineSweepDelta * 1.25 && value < Model.BestFocus + Model.FineSweepDelta * 1.25)
                        return 1;
                    return 5;
                }
                return 10;
            }
            return 100;
        }

        public void MagLengthIsCheckedChanged(bool value) {
            Model.MagLengthIsChecked = value;
            PropagateModelChange(Model);
        }

        /// <summary>
        /// Both calculations share one formula: length is the pixel diagonal divided by
        /// magnification, and magnification is the diagonal divided by length. A 300x400 span has a
        /// diagonal of 500, so magnification 2 gives 250.
        /// </summary>
        public double CalculateLengthOfObject(double pixelX, double pixelY, double mag) {
            return CalculateOppositeMeasurementValue(pixelX, pixelY, mag);
        }

        public double CalculateMag(double pixelX, double pixelY, double length) {
            return CalculateOppositeMeasurementValue(pixelX, pixelY, length);
        }

        /// <summary>
        /// The result is rounded to three decimals. A zero measurement yields infinity or NaN, not
        /// an exception.
        /// </summary>
        private double CalculateOppositeMeasurementValue(double pixelX, double pixelY, double measurement) {
            double diagonal = Math.Sqrt(Math.Pow(pixelX, 2) + Math.Pow(pixelY, 2));
            return Math.Round(diagonal / measurement,3);
        }

        public void InvalidLengthInput() {
            ShowNotification(Localization.InvalidLengthInput, ENotificationType.Error, 5000);
        }

        public void InvalidMagInput() {
            ShowNotification(Localization.InvalidMagInput, ENotificationType.Error, 5000);
        }

        public void ShowNotificationFromViewModel(string text, ENotificationType notificationType) {
            ShowNotification(text, notificationType);
        }

        /// <summary>
        /// Restores full-frame size and offset without a run; unlike ResetCameraProperties, it does
        /// not restart acquisition.
        /// </summary>
        public void ResetPixelSize() {
            IGenICamGardasoftController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            AutofocusService.MaintainExposureTime(controller.GenICamController, () => controller.GenICamController.ResetPixelSizeAndOffset());
        }

        /// <summary>
        /// If a path is returned, it becomes the only content of a text file in the user's
        /// application-data folder. The directory is created when missing, and any earlier file is
        /// deleted first. File errors are swallowed, so the path is still returned even if it was
        /// not stored. A null path writes nothing.
        /// </summary>
        public string SelectSavingFolder() {
            string path = FileHandlerManager.GetFolderPath();
            if (path != null) {
                try {
                    if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Velrolio\\Velrolio Cockpit\\Autofocus\\")) {
                        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Velrolio\\Velrolio Cockpit\\Autofocus\\");
                    }

                    if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Velrolio\\Velrolio Cockpit\\Autofocus\\result_save_path.txt")) {
                        File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Velrolio\\Velrolio Cockpit\\Autofocus\\result_save_path.txt");
                    }
                    using (FileStream fs = File.Create(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Velrolio\\Velrolio Cockpit\\Autofocus\\result_save_path.txt")) {
                        // GetBytes adds no byte-order mark, so the file holds just the path text
                        // that LoadPathFromFile reads back.
                        Byte[] info = new UTF8Encoding(true).GetBytes(path);
                        fs.Write(info, 0, info.Length);
                    }
                }
                catch { }
            }

            return path;
        }

        public (float, float) GetCurrentRangeValues() {
            IGenICamGardasoftController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            (float minCurrent, float maxCurrent) = controller.LensDriver.ReadMinimumMaximumCurrent();
            return (minCurrent, maxCurrent);
        }

        /// <summary>
        /// When current control is available, appends the menu item with id 1 that ExecuteMenuItem
        /// handles.
        /// </summary>
        public bool IsCurrentAvailable() {
            IGenICamGardasoftController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            bool isCurrentAvailable = controller.LensDriver.IsCurrentAvailable();

            if (isCurrentAvailable) {
                Model.ActionList = Model.ActionList.Add(new ActionButtonContextMenuItem(Localization.ReadMinMaxCurrent, 1));
            }
            return isCurrentAvailable;
        }

        /// <summary>
        /// Only stores the flag and publishes nothing; SetDiopterValue reads it during a run.
        /// </summary>
        public void SetIsCurrent(bool isCurrent) {
            Model.IsCurrent = isCurrent;
        }

        public void SetUpdateCurrentRange(bool value) {
            Model.UpdateCurrentRange = value;
            PropagateModelChange(Model);
        }

        /// <summary>
        /// Returns the first line of the file written by SelectSavingFolder, or an empty string
        /// when the file is missing, empty or unreadable.
        /// </summary>
        public string LoadPathFromFile() {
            try {
                using (StreamReader sr = new StreamReader(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Velrolio\\Velrolio Cockpit\\Autofocus\\result_save_path.txt")) {
                    string path = (sr.ReadLine());
                    return path ?? string.Empty;
                }
            }
            catch (Exception) {
                return string.Empty;
            }            
        }

        /// <summary>
        /// Only stores the flag; the frame callback and the service read it during a run.
        /// </summary>
        public void SetSkipImageCropOnCamera(bool value) {
            Model.SkipImageCropOnCamera = value;
        }

        public bool SkipImageCropOnCamera() {
            return Model.SkipImageCropOnCamera;
        }

        /// <summary>
        /// Caches the camera's size limits for the area check in StartAutofocus, which compares
        /// against zeros until this runs.
        /// </summary>
        public void SetPixelSizeLimits() {
            IGenICamGardasoftController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            Model.MinimumPixelWidth = controller.GenICamController.GetWidthMin();
            Model.MinimumPixelHeight = controller.GenICamController.GetHeightMin();
            Model.MaximumPixelHeight = controller.GenICamController.GetHeightMax();
            Model.MaximumPixelWidth = controller.GenICamController.GetWidthMax();
        }

        /// <summary>
        /// Returns the lens's focal power limits for the view's range, then subscribes OnImageGrab
        /// to frame events and starts continuous acquisition.
        /// </summary>
        public (float, float) SetRangeValues() {
            IGenICamGardasoftController controller = ControllerHolder.GetController(WidgetId.ElectronicId);

            (float minFocalPower, float maximumFocalPower) = controller.LensDriver.ReadMinimumMaximumFocalPower();
            controller.GenICamController.AddOnImageGrabEvent(OnImageGrab);
            controller.GenICamController.ContinuousShot();
            return (minFocalPower, maximumFocalPower);
        }

        public void WidgetClose() {
            IGenICamGardasoftController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            // Returns quietly when no controller is registered for this widget.
            if (controller == null)
                return;
            controller.GenICamController.Stop();
        }

        public void WidgetReopen() {
            IGenICamGardasoftController controller = ControllerHolder.GetController(WidgetId.ElectronicId);
            controller.GenICamController.ContinuousShot();
        }

        /// <summary>
        /// Converts each grabbed frame to a WPF bitmap and freezes it, which makes it read-only and
        /// usable from threads other than the one that created it, before publishing it through the
        /// model.
        /// </summary>
        private void OnImageGrab(Mat mat) {
            var image = BitmapSourceConverter.ToBitmapSource(mat);
            image.Freeze();
            Model.LiveViewImage = image;
            PropagateModelChange(Model);
        }
    }
}
