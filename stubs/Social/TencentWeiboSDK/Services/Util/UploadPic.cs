// Stands in for the Tencent Weibo SDK's UploadPic: a picture to upload, sent as JPEG.
using System.IO;
using System.Windows.Media.Imaging;

namespace TencentWeiboSDK.Services.Util
{
    public class UploadPic
    {
        #region Fields
        private BitmapImage m_Bitmap;
        #endregion

        public UploadPic(BitmapImage bitmap)
        {
            m_Bitmap = bitmap;
        }

        #region Methods
        /// <summary>
        /// The picture's JPEG bytes, or null for a picture without pixels.
        /// </summary>
        internal byte[] ToJpeg()
        {
            if (m_Bitmap == null || m_Bitmap.PixelWidth == 0 || m_Bitmap.PixelHeight == 0)
            {
                return null;
            }
            WriteableBitmap writeable = new WriteableBitmap(m_Bitmap);
            using (MemoryStream stream = new MemoryStream())
            {
                writeable.SaveJpeg(stream, writeable.PixelWidth, writeable.PixelHeight, 0, 85);
                return stream.ToArray();
            }
        }
        #endregion
    }
}
