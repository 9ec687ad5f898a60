/*
 * Holds a face detection camera's numeric id, given at construction and settable afterwards.
 */
namespace EvmeVo.Services
{
    public class FaceDetectionCameraDevice
    {
        public FaceDetectionCameraDevice(int cameraId)
        {
            this.CameraId = cameraId;
        }
        public int CameraId { get; set; }
  }
}
