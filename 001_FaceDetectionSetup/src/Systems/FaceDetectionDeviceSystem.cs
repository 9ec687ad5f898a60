/*
 * Defines a fixed-id face detection device system and a UI system that joins it with the widget
 * view model and view through the generic base.
 */
using FaceDetectionSetup.Mvvm.ViewModels;
using FaceDetectionSetup.Mvvm.Views;
using GeneralModuleUi.Device;
using OptoProductModuleApi.Device;

using FaceDetectionSetup.Resources;

namespace FaceDetectionSetup.Systems
{
    public class FaceDetectionUiDeviceSystem : AbstractUiModuleDeviceSystem<FaceDetectionDeviceSystem,
        FaceDetectionWidgetViewModel, FaceDetectionWidgetView>
    {
        /// <summary>
        /// Read from localized resources on each access, so the label follows Localization.Culture.
        /// </summary>
        public override string Label => Localization.SystemName_FaceDetection;

        public FaceDetectionUiDeviceSystem()
        {
        }
    }


    /// <summary>
    /// Device System for face detection.
    /// </summary>
    public class FaceDetectionDeviceSystem : IDeviceSystem
    {
        /// <summary>
        /// Unique id of the System.
        /// </summary>
        public long Id => 1;

        public FaceDetectionDeviceSystem()
        {
        }
    }
}
