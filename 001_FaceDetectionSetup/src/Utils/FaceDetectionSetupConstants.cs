/*
 * Holds three integer identifiers, two calibration CSV file names and a folder path that starts
 * and ends with a backslash. The strings are static, not const, so they can be reassigned.
 */
namespace FaceDetectionSetup.Utils
{
    public static class FaceDetectionSetupConstants
    {
        public const int LoadCameraMatrixId = 99;
        public const int LoadAutofocusCalibrationId = 98;
        public const int OpenSettings = 97;
        
        
        public static string CameraCalibrationFilePath = "camera_calibration.csv";
        public static string AutofocusCalibrationFilePath = "autofocus_calibration.csv";        
        public static string CalibrationLocalPath = "\\Velrolio\\Velrolio Cockpit\\FaceDetection\\";
    }
}
