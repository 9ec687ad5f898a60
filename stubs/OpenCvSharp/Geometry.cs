// Stand-in for OpenCvSharp 2.x (not served; the served OpenCvSharp4 is another API and native):
// the point, size, rectangle, colour and vector values its callers use, written from its callers.
namespace OpenCvSharp.CPlusPlus
{
    /// <summary>A pixel position; coordinates given as doubles are truncated, as OpenCV does.</summary>
    public struct Point
    {
        public int X, Y;

        public Point(double x, double y)
        {
            X = (int)x;
            Y = (int)y;
        }
    }

    public struct Point2f
    {
        public float X, Y;

        public Point2f(float x, float y)
        {
            X = x;
            Y = y;
        }
    }

    public struct Size
    {
        public int Width, Height;

        public Size(double width, double height)
        {
            Width = (int)width;
            Height = (int)height;
        }
    }

    public struct Rect
    {
        public int X, Y, Width, Height;

        public Rect(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public Rect(Point location, Size size) : this(location.X, location.Y, size.Width, size.Height)
        {
        }
    }

    /// <summary>A colour in channel order (blue, green, red, alpha).</summary>
    public struct Scalar
    {
        public static readonly Scalar Red = new Scalar(0, 0, 255);

        public double Val0, Val1, Val2, Val3;

        public Scalar(double val0, double val1, double val2, double val3 = 0)
        {
            Val0 = val0;
            Val1 = val1;
            Val2 = val2;
            Val3 = val3;
        }

        public double this[int i] => i == 0 ? Val0 : i == 1 ? Val1 : i == 2 ? Val2 : Val3;
    }

    /// <summary>A two-channel element of doubles, e.g. a point of a CV_64FC2 matrix.</summary>
    public struct Vec2d
    {
        public double Item0, Item1;
    }
}
