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

namespace OpenCvSharp
{
    /// <summary>Axes of Cv2.Flip: X flips rows (around the x axis), Y flips columns, XY both.</summary>
    public enum FlipMode
    {
        XY = -1,
        X = 0,
        Y = 1,
    }

    /// <summary>Interpolations of Cv2.WarpAffine.</summary>
    public enum Interpolation
    {
        Linear,
    }
}
