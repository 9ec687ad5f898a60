/*
 * Actions the face-detection widget view can trigger: widget open, close and reopen, and moving
 * the mirror to a clicked pixel. It also covers autofocus and face detection toggles, lens
 * diameter, calibration offsets, settings visibility and face-detection model selection.
 */
using FaceDetectionSetup.Mvvm.Models;
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using GeneralModuleUi.Mvvm.Platform;

namespace FaceDetectionSetup.Mvvm.ViewExecutors
{
    public interface IFaceDetectionWidgetViewExecutor : IWidgetViewExecutor<FaceDetectionWidgetModel>, IViewExecutor<FaceDetectionWidgetModel>
    {
        void WidgetOpen();
        void WidgetClose();
        void WidgetReopen();
        void MoveMirrorToClickedPosition(int pixelX, int pixelY);
        void SetAutofocuEnabled( bool value );
        void SetFaceDetectionEnabled( bool value );
        void LensDiameterChanged( int value );
        void SetCalibrationOffsets( double calibrationOffsetX, double calibrationOffsetY );
        void SetSettingsOpen( bool open );
        void SetFaceDetectionModel( int selectedFaceDetectionModel );
    }
}
