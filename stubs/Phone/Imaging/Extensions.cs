// Stand-in for System.Windows.Media.Imaging.Extensions (Microsoft.Phone): SaveJpeg encodes a WriteableBitmap, scaled to the target size, as JPEG.
using System.IO;

namespace System.Windows.Media.Imaging
{
    public static class Extensions
    {
        #region Methods

        public static void SaveJpeg(this WriteableBitmap bitmap, Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            int[] pixels = PixelCodec.Scale(bitmap.Pixels, bitmap.PixelWidth, bitmap.PixelHeight, targetWidth, targetHeight);
            PixelCodec.EncodeJpeg(pixels, targetWidth, targetHeight, targetStream, quality);
        }

        #endregion
    }
}
