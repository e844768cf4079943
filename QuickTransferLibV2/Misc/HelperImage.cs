/*
 * Resizes and rotates pictures by working directly on WriteableBitmap pixel arrays, which are
 * row-major. Both resizing methods go through GetZoomedBitmap, a box-filter average.
 * GetFixWidthZoomImage re-encodes its result as JPEG to return a BitmapImage, while the other
 * methods return WriteableBitmaps.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace QuickTransferLibV2.Misc
{
    /// <summary>
    /// Zooming and rotating pictures on their pixels (ARGB ints of WriteableBitmap.Pixels).
    /// </summary>
    public static class HelperImage
    {
        /// <summary>
        /// Clockwise rotation.
        /// </summary>
        public enum ROTATE_ANGLE
        {
            ROTATE_90_DEGREE,
            ROTATE_180_DEGREE,
            ROTATE_270_DEGREE
        }

        /// <summary>
        /// The picture scaled, aspect kept, to the given width (to that height with bFixHeight).
        /// </summary>
        public static BitmapImage GetFixWidthZoomImage(this BitmapImage srcImage, int fixSize, bool bFixHeight)
        {
            WriteableBitmap src = new WriteableBitmap(srcImage);
            // The scale comes from the fixed side alone, e.g. fixSize 200 on 800x600 gives 0.25
            // and a 200x150 result. A smaller source is enlarged.
            WriteableBitmap zoomed = GetZoomedBitmap(src, (double)fixSize / (bFixHeight ? src.PixelHeight : src.PixelWidth));
            using (MemoryStream stream = new MemoryStream())
            {
                // Quality 100 is the highest JPEG setting, and the stream is rewound so the
                // BitmapImage reads it from the start.
                zoomed.SaveJpeg(stream, zoomed.PixelWidth, zoomed.PixelHeight, 0, 100);
                stream.Seek(0, SeekOrigin.Begin);
                BitmapImage result = new BitmapImage();
                result.SetSource(stream);
                return result;
            }
        }

        /// <summary>
        /// The picture shrunk, aspect kept, until it fits maxSize x maxSize*4/3 (768 gives 1024x768
        /// either way round); with bLongSide only its long side is held to maxSize. Never enlarged.
        /// </summary>
        public static WriteableBitmap GetZoomWritableImage(this BitmapImage srcImage, int maxSize, bool bLongSide)
        {
            WriteableBitmap src = new WriteableBitmap(srcImage);
            int shortSide = Math.Min(src.PixelWidth, src.PixelHeight);
            int longSide = Math.Max(src.PixelWidth, src.PixelHeight);
            // Worked examples with maxSize 768: 3000x1000 gives min(0.768, 1024/3000) = 0.341,
            // i.e. 1024x341, and 1000x1000 gives 0.768, i.e. 768x768. With bLongSide, 3000x1000
            // gives 768/3000 = 0.256, i.e. 768x256.
            double scale = bLongSide ? (double)maxSize / longSide : Math.Min((double)maxSize / shortSide, maxSize * 4.0 / 3.0 / longSide);
            // A scale of 1 or more returns the unscaled WriteableBitmap made above.
            return scale < 1 ? GetZoomedBitmap(src, scale) : src;
        }

        public static WriteableBitmap GetRotatedWriteableBitmap(this WriteableBitmap src, ROTATE_ANGLE angle)
        {
            int w = src.PixelWidth, h = src.PixelHeight;
            // Turns of 90 and 270 degrees swap width and height, while 180 keeps them.
            bool bTurn = angle != ROTATE_ANGLE.ROTATE_180_DEGREE;
            WriteableBitmap dst = new WriteableBitmap(bTurn ? h : w, bTurn ? w : h);
            int[] s = src.Pixels, d = dst.Pixels;
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int index;
                    // At 90 degrees, source (x, y) lands at column h-1-y, row x of the h-wide
                    // result; 180 mirrors both axes; 270 puts it at column y, row w-1-x. In a 3x2
                    // source, for example, the top-left pixel becomes the top-right one at 90
                    // degrees.
                    if (angle == ROTATE_ANGLE.ROTATE_90_DEGREE) index = x * h + (h - 1 - y);
                    else if (angle == ROTATE_ANGLE.ROTATE_180_DEGREE) index = (h - 1 - y) * w + (w - 1 - x);
                    else index = (w - 1 - x) * h + y;
                    d[index] = s[y * w + x];
                }
            }
            return dst;
        }

        public static bool IsSupportedImageType(string pathOrUrl)
        {
            string strExt = Path.GetExtension((pathOrUrl ?? string.Empty).Split('?', '#')[0]).ToLowerInvariant();
            return strExt == ".jpg" || strExt == ".jpeg" || strExt == ".png";
        }

        /// <summary>
        /// Each new pixel is the average of the old pixels it covers (the nearest one when enlarging).
        /// </summary>
        private static WriteableBitmap GetZoomedBitmap(WriteableBitmap src, double scale)
        {
            int srcW = src.PixelWidth, srcH = src.PixelHeight;
            // Sizes are rounded and are never below 1 pixel.
            int dstW = Math.Max(1, (int)Math.Round(srcW * scale)), dstH = Math.Max(1, (int)Math.Round(srcH * scale));
            WriteableBitmap dst = new WriteableBitmap(dstW, dstH);
            int[] s = src.Pixels, d = dst.Pixels;
            for (int y = 0; y < dstH; y++)
            {
                // Source rows [y0, y1) feed destination row y, e.g. 4 rows into 2 give [0,2) and
                // [2,4). When enlarging, the Max keeps one row, the nearest lower one. The long
                // casts stop y*srcH overflowing int.
                int y0 = (int)((long)y * srcH / dstH), y1 = Math.Max(y0 + 1, (int)((long)(y + 1) * srcH / dstH));
                for (int x = 0; x < dstW; x++)
                {
                    int x0 = (int)((long)x * srcW / dstW), x1 = Math.Max(x0 + 1, (int)((long)(x + 1) * srcW / dstW));
                    long a = 0, r = 0, g = 0, b = 0, n = (y1 - y0) * (x1 - x0);
                    for (int sy = y0; sy < y1; sy++)
                    {
                        for (int sx = x0; sx < x1; sx++)
                        {
                            int p = s[sy * srcW + sx];
                            a += (p >> 24) & 0xFF; r += (p >> 16) & 0xFF; g += (p >> 8) & 0xFF; b += p & 0xFF;
                        }
                    }
                    // Each channel is averaged on its own and repacked; n is the block's pixel
                    // count, so a 2x2 block divides each channel sum by 4.
                    d[y * dstW + x] = (int)((a / n) << 24 | (r / n) << 16 | (g / n) << 8 | (b / n));
                }
            }
            return dst;
        }
    }
}
