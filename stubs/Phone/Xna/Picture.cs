// Stand-in for Microsoft.Xna.Framework.Media.Picture: one image file of the picture folder.
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace Microsoft.Xna.Framework.Media
{
    /// <summary>
    /// Offers only Name, Date and the two streams; the XNA Picture also reports Width, Height and
    /// Album and is disposable.
    /// </summary>
    public sealed class Picture
    {
        #region Fields

        private string m_Path;

        #endregion

        #region Constructor

        internal Picture(string path)
        {
            m_Path = path;
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return Path.GetFileName(m_Path); }
        }

        public DateTime Date
        {
            get { return File.GetLastWriteTime(m_Path); }
        }

        #endregion

        #region Methods

        public Stream GetImage()
        {
            return new MemoryStream(File.ReadAllBytes(m_Path));
        }

        public Stream GetThumbnail()
        {
            int width, height;
            int[] pixels = PixelCodec.Decode(File.ReadAllBytes(m_Path), out width, out height);
            double ratio = Math.Min(1.0, 200.0 / Math.Max(width, height));
            int newWidth = Math.Max(1, (int)(width * ratio)), newHeight = Math.Max(1, (int)(height * ratio));
            MemoryStream thumbnail = new MemoryStream();
            PixelCodec.EncodeJpeg(PixelCodec.Scale(pixels, width, height, newWidth, newHeight), newWidth, newHeight, thumbnail, 85);
            thumbnail.Position = 0;
            return thumbnail;
        }

        #endregion
    }
}
