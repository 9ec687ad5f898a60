// Stand-in for OpenCvSharp 2.x Extensions (not served): conversions of an 8-bit grey or BGR Mat to
// a GDI+ Bitmap and to a WPF BitmapSource, written from its callers.
using System;
using System.Drawing;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using ImageLockMode = System.Drawing.Imaging.ImageLockMode;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using OpenCvSharp.CPlusPlus;

namespace OpenCvSharp.Extensions
{
    public static class BitmapConverter
    {
        public static Bitmap ToBitmap(Mat mat)
        {
            // Always 24-bit, even for grey input; OpenCvSharp gives one-channel Mats an 8-bit
            // indexed bitmap.
            var bitmap = new Bitmap(mat.Cols, mat.Rows, PixelFormat.Format24bppRgb);
            var bits = bitmap.LockBits(new Rectangle(0, 0, mat.Cols, mat.Rows), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            var row = new byte[bits.Stride];
            var channels = mat.Channels();
            for (var y = 0; y < mat.Rows; y++)
            {
                for (var x = 0; x < mat.Cols; x++)
                    for (var c = 0; c < 3; c++)
                        row[3 * x + c] = mat.Bytes[(y * mat.Cols + x) * channels + (channels == 3 ? c : 0)];
                Marshal.Copy(row, 0, bits.Scan0 + y * bits.Stride, bits.Stride);
            }
            bitmap.UnlockBits(bits);
            return bitmap;
        }
    }

    public static class BitmapSourceConverter
    {
        public static BitmapSource ToBitmapSource(this Mat mat)
        {
            var format = mat.Channels() == 3 ? PixelFormats.Bgr24 : PixelFormats.Gray8;
            return BitmapSource.Create(mat.Cols, mat.Rows, 96, 96, format, null, mat.Bytes, mat.Cols * mat.Channels());
        }
    }
}
