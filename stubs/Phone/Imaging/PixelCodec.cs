// Stand-in helper for the phone's image codecs: JPEG/PNG decoding, JPEG encoding and scaling of 32-bit ARGB pixels.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace System.Windows.Media.Imaging
{
    internal static class PixelCodec
    {
        #region Methods

        internal static byte[] ReadAll(Stream source)
        {
            if (source.CanSeek)
            {
                source.Position = 0;
            }
            using (MemoryStream memory = new MemoryStream())
            {
                source.CopyTo(memory);
                return memory.ToArray();
            }
        }

        internal static int[] Decode(byte[] data, out int width, out int height)
        {
            ImageResult image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            byte[] rgba = image.Data;
            int[] pixels = new int[width * height];
            for (int i = 0, j = 0; i < pixels.Length; i++, j += 4)
            {
                // Packs straight alpha, unlike Silverlight's WriteableBitmap pixels, which are
                // premultiplied ARGB, so a half-transparent pixel keeps its full colour values
                // here.
                pixels[i] = (rgba[j + 3] << 24) | (rgba[j] << 16) | (rgba[j + 1] << 8) | rgba[j + 2];
            }
            return pixels;
        }

        internal static int[] Scale(int[] pixels, int width, int height, int newWidth, int newHeight)
        {
            if (newWidth == width && newHeight == height)
            {
                return (int[])pixels.Clone();
            }
            int[] result = new int[newWidth * newHeight];
            for (int y = 0; y < newHeight; y++)
            {
                int y0 = (int)((long)y * height / newHeight);
                int y1 = Math.Max(y0 + 1, (int)((long)(y + 1) * height / newHeight));
                for (int x = 0; x < newWidth; x++)
                {
                    int x0 = (int)((long)x * width / newWidth);
                    int x1 = Math.Max(x0 + 1, (int)((long)(x + 1) * width / newWidth));
                    long a = 0, r = 0, g = 0, b = 0;
                    for (int sy = y0; sy < y1; sy++)
                    {
                        for (int sx = x0; sx < x1; sx++)
                        {
                            int p = pixels[sy * width + sx];
                            a += (p >> 24) & 0xFF;
                            r += (p >> 16) & 0xFF;
                            g += (p >> 8) & 0xFF;
                            b += p & 0xFF;
                        }
                    }
                    long n = (long)(y1 - y0) * (x1 - x0);
                    result[y * newWidth + x] = (int)((a / n) << 24 | (r / n) << 16 | (g / n) << 8 | (b / n));
                }
            }
            return result;
        }

        internal static void EncodeJpeg(int[] pixels, int width, int height, Stream target, int quality)
        {
            byte[] rgb = new byte[width * height * 3];
            for (int i = 0, j = 0; i < pixels.Length; i++, j += 3)
            {
                rgb[j] = (byte)(pixels[i] >> 16);
                rgb[j + 1] = (byte)(pixels[i] >> 8);
                rgb[j + 2] = (byte)pixels[i];
            }
            new ImageWriter().WriteJpg(rgb, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, target, quality);
        }

        #endregion
    }
}
