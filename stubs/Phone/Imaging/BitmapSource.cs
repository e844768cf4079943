// Stand-in for System.Windows.Media.Imaging.BitmapSource: decoded 32-bit ARGB pixels and their size.
using System.IO;

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource
    {
        #region Fields

        internal int[] m_Pixels = new int[0];
        internal int m_PixelWidth;
        internal int m_PixelHeight;

        #endregion

        #region Properties

        public int PixelWidth
        {
            get { return m_PixelWidth; }
        }

        public int PixelHeight
        {
            get { return m_PixelHeight; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Decodes at once and also takes BMP or GIF, where the phone decodes only JPEG and PNG.
        /// </summary>
        public virtual void SetSource(Stream streamSource)
        {
            Decode(PixelCodec.ReadAll(streamSource));
        }

        internal void Decode(byte[] data)
        {
            int width, height;
            int[] pixels = PixelCodec.Decode(data, out width, out height);
            m_Pixels = pixels;
            m_PixelWidth = width;
            m_PixelHeight = height;
        }

        #endregion
    }
}
