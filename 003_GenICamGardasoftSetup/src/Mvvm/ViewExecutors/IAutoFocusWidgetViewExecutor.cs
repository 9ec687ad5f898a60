/*
 * Defines the operations an autofocus widget's view model calls on its view executor. These cover
 * starting an autofocus run, converting between object length and magnification, and choosing or
 * loading save paths. They also report invalid input and notifications, and manage the current
 * range and camera crop settings.
 */
using GeneralModuleUi.Mvvm.Module.ViewExecutor;
using GenICamGardasoftSetup.Mvvm.Models;
using GenICamGardasoftSetup.Mvvm.ViewModels;
using OptoProductModuleApi.Dtos;

namespace GenICamGardasoftSetup.Mvvm.ViewExecutors
{
    public interface IAutoFocusWidgetViewExecutor : IWidgetViewExecutor<AutoFocusWidgetModel>
    {
        (float, float) SetRangeValues();

        void WidgetClose();

        void WidgetReopen();

        /// <summary>
        /// Takes the focus point and region size in pixels, a settle time, the focal power range,
        /// fine and coarse sweep steps, and where and what to save.
        /// </summary>
        void StartAutofocus(int focusPointX, int focusPointY, int pixelWidth, int pixelHeight, int settleTime,
            float minFocalPower, float maxFocalPower, float fineSweepDelta, float coarseSweepDelta,
            string savePath, EAutofocusSavingOptions eAutofocusSavingOptions);

        void MagLengthIsCheckedChanged(bool value);

        double CalculateLengthOfObject(double pixelX, double pixelY, double mag);

        double CalculateMag(double pixelX, double pixelY, double length);

        void InvalidLengthInput();

        void InvalidMagInput();

        void ShowNotificationFromViewModel(string text, ENotificationType notificationType);

        void ResetPixelSize();

        string SelectSavingFolder();

        void SetPixelSizeLimits();

        (float, float) GetCurrentRangeValues();

        bool IsCurrentAvailable();

        void SetIsCurrent(bool isCurrent);

        void SetUpdateCurrentRange(bool value);

        string LoadPathFromFile();

        bool SkipImageCropOnCamera();

        void SetSkipImageCropOnCamera(bool value);
    }
}
