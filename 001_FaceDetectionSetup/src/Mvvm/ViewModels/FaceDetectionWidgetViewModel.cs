/*
 * Binds the face detection widget to its view and relays user actions to the view executor. Model
 * snapshots arrive through OnViewExecutorChange, which copies only changed values into bindable
 * properties. User edits go the other way: autofocus, face detection and lens index are sent at
 * once by their setters, while calibration offsets and the detection model wait until the
 * close-settings command sends them. Lifecycle hooks and live-image clicks are forwarded to the
 * executor.
 */
#region

using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using FaceDetectionSetup.Mvvm.Models;
using FaceDetectionSetup.Mvvm.ViewExecutors;
using GeneralModuleUi.Mvvm.Module.ViewModel;
using OptoProductModuleApi.Device;
using Prism.Commands;

#endregion

namespace FaceDetectionSetup.Mvvm.ViewModels
{
    public class FaceDetectionWidgetViewModel : AbstractWidgetViewModel<IFaceDetectionWidgetViewExecutor, FaceDetectionWidgetModel, FaceDetectionWidgetViewModel>
    {
        private ImageSource _liveViewImage;
        private ImageSource _liveViewImageMirror;

        private bool _autofocusEnabled;
        private bool _isGenICam;
        private bool _faceDetectionEnabled;
        private int _selectedLensIndex;
        private double _calculatedDistance;
        /// <summary>
        /// Calibration offsets and the detection model choice are never read from the model
        /// snapshot. They stay local until CloseSettings sends them.
        /// </summary>
        private double _calibrationOffsetX;
        private double _calibrationOffsetY;
        private bool _settingsOpen;
        private int _selectedFaceDetectionModel;

        /// <summary>
        /// Gets or sets the close settings command.
        /// </summary>
        public ICommand CloseSettingsCommand { get; set; }
        
        public FaceDetectionWidgetViewModel()
        {
            CloseSettingsCommand = new DelegateCommand(CloseSettings);
        }
        
        private void CloseSettings()
        {
            // The offsets and model are sent before SetSettingsOpen(false), so the executor has
            // the edited values before it is told to close the panel. SettingsOpen itself is not
            // changed here; it follows the next model snapshot.
            ViewExecutorModule.SetCalibrationOffsets(CalibrationOffsetX, CalibrationOffsetY);
            ViewExecutorModule.SetFaceDetectionModel(SelectedFaceDetectionModel);
            ViewExecutorModule.SetSettingsOpen(false);
        }
        
        public bool SettingsOpen
        {
            get { return _settingsOpen; }
            set
            {
                SetProperty(ref _settingsOpen, value);
            }
        }
        
        public double CalibrationOffsetX
        {
            get { return _calibrationOffsetX; }
            set
            {
                SetProperty(ref _calibrationOffsetX, value);
            }
        }
        
        public double CalibrationOffsetY
        {
            get { return _calibrationOffsetY; }
            set
            {
                SetProperty(ref _calibrationOffsetY, value);
            }
        }
        
        public int SelectedFaceDetectionModel
        {
            get { return _selectedFaceDetectionModel; }
            set
            {
                SetProperty(ref _selectedFaceDetectionModel, value);
            }
        }
        
        public bool AutofocusEnabled
        {
            get { return _autofocusEnabled; }
            set
            {
                // SetProperty's result is ignored, so every assignment reaches the executor, even
                // one that repeats the current value. This includes assignments made from
                // OnViewExecutorChange.
                SetProperty(ref _autofocusEnabled, value);
                ViewExecutorModule.SetAutofocuEnabled(value);
            }
        }
        
        public bool FaceDetectionEnabled
        {
            get { return _faceDetectionEnabled; }
            set
            {
                // Like AutofocusEnabled, this forwards every assignment, changed or not.
                SetProperty(ref _faceDetectionEnabled, value);
                ViewExecutorModule.SetFaceDetectionEnabled(value);
            }
        }
        
        public ImageSource LiveViewImage
        {
            get { return _liveViewImage; }
            set
            {
                SetProperty(ref _liveViewImage, value);
            }
        }
        
        public ImageSource LiveViewImageMirror
        {
            get { return _liveViewImageMirror; }
            set
            {
                SetProperty(ref _liveViewImageMirror, value);
            }
        }

        public int SelectedLensIndex
        {
            get { return _selectedLensIndex; }
            set
            {
                // The executor is notified only when the index actually changes, so choosing the
                // same lens again sends nothing.
                if (SetProperty(ref _selectedLensIndex, value))
                {
                    ViewExecutorModule.LensDiameterChanged(value);
                }
            }
        }

        public double CalculatedDistance
        {
            get { return _calculatedDistance; }
            set
            {
                SetProperty(ref _calculatedDistance, value);
            }
        }
        
        /// <summary>
        /// A null snapshot is ignored. Each value is assigned only when it differs, so an unchanged
        /// snapshot raises no notifications. A change arriving here for autofocus or face detection
        /// is also sent back to the executor by those setters.
        /// </summary>
        public override void OnViewExecutorChange(FaceDetectionWidgetModel model)
        {
            if (model is null) return;

            if (IsGenICam != model.IsGenIcam)
            {
                IsGenICam = model.IsGenIcam;
            }
            
            // Only non-null, frozen images are taken, because a frozen WPF Freezable is read-only
            // and usable from any thread. Unfrozen images are skipped.
            if (model.LiveViewImage != null &&
                model.LiveViewImage.IsFrozen && (!Equals(LiveViewImage, model.LiveViewImage)))
            {
                LiveViewImage = model.LiveViewImage;
            }
            
            if (model.LiveViewImageMirror != null &&
                model.LiveViewImageMirror.IsFrozen && (!Equals(LiveViewImageMirror, model.LiveViewImageMirror)))
            {
                LiveViewImageMirror = model.LiveViewImageMirror;
            }
            
            if (AutofocusEnabled != model.AutofocusEnabled)
            {
                AutofocusEnabled = model.AutofocusEnabled;
            }
            
            if (FaceDetectionEnabled != model.FaceDetectionEnabled)
            {
                FaceDetectionEnabled = model.FaceDetectionEnabled;
            }
            
            // Uses a 0.0001 tolerance. For example, 2.50000 against 2.50005 differs by 0.00005 and
            // leaves the value unchanged, while 2.5002 replaces it.
            if (Math.Abs(CalculatedDistance - model.CalculatedDistance) > 0.0001)
            {
                CalculatedDistance = model.CalculatedDistance;
            }
            
            if (SettingsOpen != model.SettingsOpen)
            {
                SettingsOpen = model.SettingsOpen;
            }
        }

        /// <inheritdoc />
        public override void PostRegistration()
        {
            // Each lifecycle hook only forwards to the matching executor call.
            ViewExecutorModule.WidgetOpen();
        }

        /// <inheritdoc />
        public override void PostCloseWidget()
        {
            ViewExecutorModule.WidgetClose();
        }

        /// <inheritdoc />
        public override void PostReopenWidget()
        {
            ViewExecutorModule.WidgetReopen();
        }
        
        /// <summary>
        /// The view's click handler has already mapped the coordinates to source pixels, clamped
        /// them and rounded them down to multiples of 4.
        /// </summary>
        public void MoveMirrorToClickedPosition(Int32 pixelX, Int32 pixelY)
        {
            ViewExecutorModule.MoveMirrorToClickedPosition(pixelX, pixelY);
        }
        
        public bool IsGenICam
        {
            get => _isGenICam;
            set => SetProperty(ref _isGenICam, value);
        }
    }
}
