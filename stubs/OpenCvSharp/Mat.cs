// Stand-in for OpenCvSharp 2.x (not served; the served OpenCvSharp4 is another API and native):
// an image matrix in managed memory, with the members its callers use, written from its callers.
using System;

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

        internal void Create(int rows, int cols, MatType type)
        {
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

        /// <summary>The first channel of the element at row, col.</summary>
        public T Get<T>(int row, int col) where T : struct
        {
            var offset = (row * Cols + col) * _type.DepthBytes * _type.Channels;
            object value = _type.DepthBytes == 8 ? (object)BitConverter.ToDouble(_data, offset) : _data[offset];
            return (T)Convert.ChangeType(value, typeof(T));
        }

        public void Dispose()
        {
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
    }
}
