/*
 * Turns a GDI+ bitmap supplied by a subclass into a WPF image view. GetImage asks GetBitmap for
 * the picture and converts it to a BitmapSource through an HBITMAP handle. It then sets that
 * BitmapSource as the DataContext of a new ImageView.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using GeneralModuleUi.Mvvm.Module.View;
using OptoProductModuleApi.Dtos;

namespace GeneralModuleUi.Device {
    public abstract class AbstractModuleImage : IModuleImage {
        public object GetImage(EntityId electronicId, ElectronicType electronicType, ProductType productType) {
            return new ImageView() {
                DataContext = ConvertBitmapToBitmapSource(GetBitmap(electronicId, electronicType, productType))
            };
        }

        private BitmapSource ConvertBitmapToBitmapSource(Bitmap bitmap) {
            IntPtr hBitmap = bitmap.GetHbitmap();
            try {
                return Imaging.CreateBitmapSourceFromHBitmap(
                    hBitmap,
                    IntPtr.Zero,
                    Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions()
                );
            } finally {
                // GetHbitmap allocates a GDI handle that the garbage collector does not free, so
                // the handle is released here even when the conversion throws.
                DeleteObject(hBitmap);
            }
        }

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        protected abstract Bitmap GetBitmap(EntityId electronicId, ElectronicType electronicType, ProductType productType);
    }
}
