// Stand-in for OpenCvSharp 2.x (not served; the served OpenCvSharp4 is another API and native):
// the enums of the root namespace that the callers pass to Cv2, written from its callers.
namespace OpenCvSharp
{
    /// <summary>Conversions of Cv2.CvtColor.</summary>
    public enum ColorConversion
    {
        BgrToGray,
    }
}
