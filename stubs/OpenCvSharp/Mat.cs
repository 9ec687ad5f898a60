// Stand-in for OpenCvSharp 2.x (not served; the served OpenCvSharp4 is another API and native):
// an image matrix in managed memory, with the members its callers use, written from its callers.
using System;
using System.Runtime.InteropServices;

namespace OpenCvSharp.CPlusPlus
{
    /// <summary>Element type of a Mat: the byte size of one channel and the channel count.</summary>
    public struct MatType : IEquatable<MatType>
    {
        public static readonly MatType CV_8UC1 = new MatType(1, 1);
        public static readonly MatType CV_8UC3 = new MatType(1, 3);
        public static readonly MatType CV_64F = new MatType(8, 1);
        public static readonly MatType CV_64FC2 = new MatType(8, 2);

        public int DepthBytes { get; }
        public int Channels { get; }

        private MatType(int depthBytes, int channels)
        {
            DepthBytes = depthBytes;
            Channels = channels;
        }

        public bool Equals(MatType other) => DepthBytes == other.DepthBytes && Channels == other.Channels;
        public override bool Equals(object obj) => obj is MatType other && Equals(other);
        public override int GetHashCode() => DepthBytes * 16 + Channels;
    }

    /// <summary>
    /// Rows by columns of elements, stored row by row. Unlike OpenCV, a sub-matrix is a copy, not
    /// a view sharing the parent's memory.
    /// </summary>
    public class Mat : IDisposable
    {
        private byte[] _data = new byte[0];
        private MatType _type = MatType.CV_8UC1;
        private GCHandle _pin;

        public Mat()
        {
        }

        public Mat(int rows, int cols, MatType type)
        {
            Create(rows, cols, type);
        }

        /// <summary>Copies the array (bytes, doubles ...) element by element into the matrix.</summary>
        public Mat(int rows, int cols, MatType type, Array data) : this(rows, cols, type)
        {
            Buffer.BlockCopy(data, 0, _data, 0, Math.Min(_data.Length, Buffer.ByteLength(data)));
        }

        public int Rows { get; private set; }
        public int Cols { get; private set; }
        public int Width => Cols;
        public int Height => Rows;

        public MatType Type() => _type;

        public int Channels() => _type.Channels;

        internal byte[] Bytes => _data;

        /// <summary>The address of the elements, which stay in place until the matrix is disposed or changed.</summary>
        public IntPtr Data
        {
            get
            {
                if (!_pin.IsAllocated)
                    _pin = GCHandle.Alloc(_data, GCHandleType.Pinned);
                return _pin.AddrOfPinnedObject();
            }
        }

        internal void Create(int rows, int cols, MatType type)
        {
            Dispose();
            Rows = rows;
            Cols = cols;
            _type = type;
            _data = new byte[rows * cols * type.DepthBytes * type.Channels];
        }

        public Mat Clone()
        {
            var clone = new Mat(Rows, Cols, _type);
            Buffer.BlockCopy(_data, 0, clone._data, 0, _data.Length);
            return clone;
        }

        /// <summary>Copy of rows rowStart..rowEnd-1 and columns colStart..colEnd-1.</summary>
        public Mat SubMat(int rowStart, int rowEnd, int colStart, int colEnd)
        {
            if (rowStart < 0 || colStart < 0 || rowEnd > Rows || colEnd > Cols || rowEnd <= rowStart || colEnd <= colStart)
                throw new ArgumentOutOfRangeException(nameof(rowStart), "The region lies outside the matrix.");
            var element = _type.DepthBytes * _type.Channels;
            var sub = new Mat(rowEnd - rowStart, colEnd - colStart, _type);
            for (var row = rowStart; row < rowEnd; row++)
                Buffer.BlockCopy(_data, (row * Cols + colStart) * element, sub._data, (row - rowStart) * sub.Cols * element, sub.Cols * element);
            return sub;
        }

        public Mat SubMat(Rect roi) => SubMat(roi.Y, roi.Y + roi.Height, roi.X, roi.X + roi.Width);

        /// <summary>The element at index i0 of the matrix read row by row.</summary>
        public T At<T>(int i0) where T : struct
        {
            var handle = GCHandle.Alloc(_data, GCHandleType.Pinned);
            try
            {
                return Marshal.PtrToStructure<T>(handle.AddrOfPinnedObject() + i0 * _type.DepthBytes * _type.Channels);
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// The points of this CV_64FC2 matrix (pixels) in normalised camera coordinates, with the
        /// lens distortion (k1, k2, p1, p2, k3) removed by OpenCV's fixed-point iteration.
        /// </summary>
        public Mat UndistortPoints(Mat cameraMatrix, Mat distCoeffs)
        {
            double K(int row, int col) => cameraMatrix.Get<double>(row, col);
            double D(int i) => distCoeffs.Get<double>(0, i);
            var points = new double[Rows * Cols * 2];
            Buffer.BlockCopy(_data, 0, points, 0, _data.Length);
            for (var i = 0; i < points.Length; i += 2)
            {
                var x0 = (points[i] - K(0, 2)) / K(0, 0);
                var y0 = (points[i + 1] - K(1, 2)) / K(1, 1);
                var (x, y) = (x0, y0);
                for (var iteration = 0; iteration < 5; iteration++)
                {
                    var r2 = x * x + y * y;
                    var inverseRadial = 1 / (1 + ((D(4) * r2 + D(1)) * r2 + D(0)) * r2);
                    var deltaX = 2 * D(2) * x * y + D(3) * (r2 + 2 * x * x);
                    var deltaY = D(2) * (r2 + 2 * y * y) + 2 * D(3) * x * y;
                    x = (x0 - deltaX) * inverseRadial;
                    y = (y0 - deltaY) * inverseRadial;
                }

                points[i] = x;
                points[i + 1] = y;
            }

            return new Mat(Rows, Cols, MatType.CV_64FC2, points);
        }

        /// <summary>The first channel of the element at row, col.</summary>
        public T Get<T>(int row, int col) where T : struct
        {
            var offset = (row * Cols + col) * _type.DepthBytes * _type.Channels;
            object value = _type.DepthBytes == 8 ? (object)BitConverter.ToDouble(_data, offset) : _data[offset];
            return (T)Convert.ChangeType(value, typeof(T));
        }

        public void Dispose()
        {
            if (_pin.IsAllocated)
                _pin.Free();
        }
    }

    /// <summary>The image functions of OpenCV that the callers use.</summary>
    public static class Cv2
    {
        /// <summary>Grey = 0.299 R + 0.587 G + 0.114 B of an 8-bit BGR image, written into dst.</summary>
        public static void CvtColor(Mat src, Mat dst, ColorConversion code)
        {
            if (!src.Type().Equals(MatType.CV_8UC3))
                throw new ArgumentException("BgrToGray needs an 8-bit three-channel image.", nameof(src));
            var bgr = src.Bytes;
            var grey = new byte[src.Rows * src.Cols];
            for (var i = 0; i < grey.Length; i++)
                grey[i] = (byte)Math.Round(0.114 * bgr[3 * i] + 0.587 * bgr[3 * i + 1] + 0.299 * bgr[3 * i + 2]);
            dst.Create(src.Rows, src.Cols, MatType.CV_8UC1);
            Buffer.BlockCopy(grey, 0, dst.Bytes, 0, grey.Length);
        }

        /// <summary>Rows become columns; src and dst may be the same matrix.</summary>
        public static void Transpose(Mat src, Mat dst) =>
            Remap(src, dst, src.Cols, src.Rows, (row, col) => (col, row));

        /// <summary>Mirrors the rows (X), the columns (Y) or both (XY); src and dst may be the same matrix.</summary>
        public static void Flip(Mat src, Mat dst, FlipMode flipCode) =>
            Remap(src, dst, src.Rows, src.Cols, (row, col) =>
                (flipCode == FlipMode.Y ? row : src.Rows - 1 - row, flipCode == FlipMode.X ? col : src.Cols - 1 - col));

        private static void Remap(Mat src, Mat dst, int rows, int cols, Func<int, int, (int row, int col)> source)
        {
            var element = src.Type().DepthBytes * src.Channels();
            var result = new byte[src.Bytes.Length];
            for (var row = 0; row < rows; row++)
                for (var col = 0; col < cols; col++)
                {
                    var (sourceRow, sourceCol) = source(row, col);
                    Buffer.BlockCopy(src.Bytes, (sourceRow * src.Cols + sourceCol) * element, result, (row * cols + col) * element, element);
                }

            dst.Create(rows, cols, src.Type());
            Buffer.BlockCopy(result, 0, dst.Bytes, 0, result.Length);
        }

        /// <summary>Draws the outline of rect, thickness pixels wide, into an 8-bit image.</summary>
        public static void Rectangle(Mat img, Rect rect, Scalar color, int thickness = 1)
        {
            var half = thickness / 2;
            for (var y = Math.Max(0, rect.Y - half); y <= Math.Min(img.Rows - 1, rect.Y + rect.Height - 1 + half); y++)
                for (var x = Math.Max(0, rect.X - half); x <= Math.Min(img.Cols - 1, rect.X + rect.Width - 1 + half); x++)
                    if (x <= rect.X + half || x >= rect.X + rect.Width - 1 - half || y <= rect.Y + half || y >= rect.Y + rect.Height - 1 - half)
                        for (var c = 0; c < img.Channels(); c++)
                            img.Bytes[(y * img.Cols + x) * img.Channels() + c] = (byte)color[c];
        }

        /// <summary>The 2 x 3 affine matrix turning by angle degrees (anticlockwise) about center and scaling.</summary>
        public static Mat GetRotationMatrix2D(Point2f center, double angle, double scale)
        {
            var alpha = scale * Math.Cos(angle * Math.PI / 180);
            var beta = scale * Math.Sin(angle * Math.PI / 180);
            return new Mat(2, 3, MatType.CV_64F, new[]
            {
                alpha, beta, (1 - alpha) * center.X - beta * center.Y,
                -beta, alpha, beta * center.X + (1 - alpha) * center.Y
            });
        }

        /// <summary>
        /// dst (dsize) at (x, y) takes src at m⁻¹ (x, y), interpolated between the four nearest
        /// pixels, black outside src; for 8-bit images.
        /// </summary>
        public static void WarpAffine(Mat src, Mat dst, Mat m, Size dsize, Interpolation flags)
        {
            double M(int row, int col) => m.Get<double>(row, col);
            var det = M(0, 0) * M(1, 1) - M(0, 1) * M(1, 0);
            double[] inverse =
            {
                M(1, 1) / det, -M(0, 1) / det, (M(0, 1) * M(1, 2) - M(0, 2) * M(1, 1)) / det,
                -M(1, 0) / det, M(0, 0) / det, (M(0, 2) * M(1, 0) - M(0, 0) * M(1, 2)) / det
            };
            var channels = src.Channels();
            var result = new byte[dsize.Height * dsize.Width * channels];
            double Pixel(int x, int y, int c) =>
                x < 0 || y < 0 || x >= src.Cols || y >= src.Rows ? 0 : src.Bytes[(y * src.Cols + x) * channels + c];
            for (var y = 0; y < dsize.Height; y++)
                for (var x = 0; x < dsize.Width; x++)
                {
                    var sx = inverse[0] * x + inverse[1] * y + inverse[2];
                    var sy = inverse[3] * x + inverse[4] * y + inverse[5];
                    int x0 = (int)Math.Floor(sx), y0 = (int)Math.Floor(sy);
                    double fx = sx - x0, fy = sy - y0;
                    for (var c = 0; c < channels; c++)
                        result[(y * dsize.Width + x) * channels + c] = (byte)Math.Round(
                            (1 - fy) * ((1 - fx) * Pixel(x0, y0, c) + fx * Pixel(x0 + 1, y0, c)) +
                            fy * ((1 - fx) * Pixel(x0, y0 + 1, c) + fx * Pixel(x0 + 1, y0 + 1, c)));
                }

            dst.Create(dsize.Height, dsize.Width, src.Type());
            Buffer.BlockCopy(result, 0, dst.Bytes, 0, result.Length);
        }
    }
}
