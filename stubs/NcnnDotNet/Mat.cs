// Stand-in for NcnnDotNet (the ncnn neural network library's .NET binding; not served), written
// from its callers: the network's input image, made from 8-bit pixels in memory.
using System;
using System.Runtime.InteropServices;

namespace NcnnDotNet
{
    public enum PixelType
    {
        Bgr2Rgb,
    }

    /// <summary>An RGB image of Width x Height pixels, copied from the caller's BGR pixels.</summary>
    public class Mat : IDisposable
    {
        private Mat(byte[] rgb, int width, int height)
        {
            Rgb = rgb;
            Width = width;
            Height = height;
        }

        public byte[] Rgb { get; }
        public int Width { get; }
        public int Height { get; }

        public static Mat FromPixels(IntPtr data, PixelType type, int width, int height)
        {
            var rgb = new byte[width * height * 3];
            Marshal.Copy(data, rgb, 0, rgb.Length);
            for (var i = 0; i < rgb.Length; i += 3)
                (rgb[i], rgb[i + 2]) = (rgb[i + 2], rgb[i]);
            return new Mat(rgb, width, height);
        }

        public void Dispose()
        {
        }
    }
}
