/*
 * Holds the state shown by the face-detection widget: the wide and mirror live images, the
 * autofocus, face detection and settings toggles, the lens diameter, a calculated distance and
 * calibration offsets. The constructor sets the images and two flags and defaults the lens
 * diameter to 50 mm. The other properties keep their default values until set.
 */
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GeneralModuleUi.Mvvm.Module.Model;

namespace FaceDetectionSetup.Mvvm.Models
{
    public class FaceDetectionWidgetModel : AbstractWidgetModel
    {
        public FaceDetectionWidgetModel( ActionButtonContextMenuItem[] actionList, BitmapSource liveViewImage, BitmapSource liveViewImageMirror, bool faceDetectionEnabled, bool settingsOpen ) : base(actionList)
        {
            LiveViewImage = liveViewImage;
            LiveViewImageMirror = liveViewImageMirror;
            FaceDetectionEnabled = faceDetectionEnabled;
            SettingsOpen = settingsOpen;
            LensDiameter = ELensDiameter.FiftyMm;
        }

        /// <summary>
        /// The constructor accepts BitmapSource, but these properties take any ImageSource.
        /// </summary>
        public ImageSource LiveViewImage { get; set; }
        public ImageSource LiveViewImageMirror { get; set; }
        public bool AutofocusEnabled { get; set; }
        public bool FaceDetectionEnabled { get; set; }
        public bool IsGenIcam { get; set; }
        public ELensDiameter LensDiameter { get; set; }
        public double CalculatedDistance { get; set; }
        public bool SettingsOpen { get; set; }
        public double CalibrationOffsetX { get; set; }
        public double CalibrationOffsetY { get; set; }
    }

    /// <summary>
    /// Declaration order gives FiftyMm the value 0 and SeventyFiveMm the value 1.
    /// </summary>
    public enum ELensDiameter
    {
        FiftyMm,
        SeventyFiveMm
    }
}
