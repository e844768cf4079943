/*
 * Steps in a circle through the device's media-library pictures and prepares them for display and
 * sending. The constructor and GetNextShowImage both move m_CurrentImgIndex through GetIndex,
 * decode that picture, pass it through GetFixWidthZoomImage(357, false) and record the height
 * offset that AnimalHeight exposes. CreateIsolatedImage works on whichever picture the index last
 * reached, copying it into isolated storage. The picture collection is static, so every instance
 * reads the same library.
 */
using System;
using Microsoft.Xna.Framework.Media;
using System.Windows.Media.Imaging;
using System.IO;
using QuickTransferLibV2.Misc;
using System.IO.IsolatedStorage;
using QuickTransferLibV2.Configs;
using System.Security.Cryptography;
using System.Windows.Media.Effects;
using QuickTransferLibV2.Logs;
using System.Net.NetworkInformation;

namespace QuickTransferV2
{
    public class ShowImageCollection
    {        
        /// <summary>
        /// Starts at 0, but the constructor steps it once before loading, so with two or more
        /// pictures the first one decoded is at index 1.
        /// </summary>
        int m_CurrentImgIndex = 0;
        int m_CurrentAnimalHeight;

        public int AnimalHeight
        {
            get
            {
                // Returns the stored offset negated: a processed image 500 pixels high stores 500
                // - 173 = 327, and this returns -327.
                return -m_CurrentAnimalHeight;
            }
        }

        public ShowImageCollection()
        {
            BitmapImage bitMap = new BitmapImage();
            // Unlike GetNextShowImage, there is no catch here, so a failure to read or decode the
            // picture propagates out of the constructor.
            using (Stream stream = PhotosInMediaLibrary[GetIndex(true)].GetImage())
            {
                bitMap.SetSource(stream);
            }

            BitmapImage afterZoomedBitmapImage = bitMap.GetFixWidthZoomImage(357, false);

            m_CurrentAnimalHeight = afterZoomedBitmapImage.PixelHeight - 173;
        }

        /// <summary>
        /// Moves the index one step and wraps at both ends: with 5 pictures, going forward from 4
        /// gives 0 and going back from 0 gives 4. The new index is stored and returned.
        /// </summary>
        private int GetIndex(bool bNext)
        {
            if (bNext)
            {
                if (m_CurrentImgIndex < PhotosInMediaLibrary.Count - 1)
                    m_CurrentImgIndex++;
                else
                    m_CurrentImgIndex = 0;
            }
            else
            {
                if (m_CurrentImgIndex > 0)
                    m_CurrentImgIndex--;
                else
                    m_CurrentImgIndex = PhotosInMediaLibrary.Count - 1;
            }

            return m_CurrentImgIndex;
        }

        public BitmapImage GetNextShowImage(bool bNext = true)
        {
            // On any exception the message is logged and null is returned. The index has already
            // moved by then if GetIndex ran, while m_CurrentAnimalHeight keeps its previous value.
            try
            {
                BitmapImage bitMap = new BitmapImage();
                using (Stream stream = PhotosInMediaLibrary[GetIndex(bNext)].GetImage())
                {
                    bitMap.SetSource(stream);
                }

                BitmapImage afterZoomedBitmapImage = bitMap.GetFixWidthZoomImage(357, false);

                m_CurrentAnimalHeight = afterZoomedBitmapImage.PixelHeight - 173;

                return afterZoomedBitmapImage;
            }
            catch (Exception ex)
            {
                Logger.LoggerToFile(LOGGER_LEVEL.eLOGGER_LEVEL_ERROR, ex.Message);
            }

            return null;
        }

        public string CreateIsolatedImage()
        {
            string filePath = string.Empty;

            Picture src = PhotosInMediaLibrary[m_CurrentImgIndex];

            Stream srcStream = src.GetImage();

            // The whole stream is read for hashing, then rewound so SetSource below decodes from
            // the start.
            byte[] fileContents = new byte[srcStream.Length];
            srcStream.Read(fileContents, 0, Convert.ToInt32(srcStream.Length));
            srcStream.Seek(0, SeekOrigin.Begin);

            SHA1 sha1 = new SHA1Managed();
            byte[] output = sha1.ComputeHash(fileContents);
            // The name is the 40 hex digits of the SHA-1 of the picture bytes, so the same picture
            // always maps to the same file and is converted only once.
            filePath = @"/SendImage/" + BitConverter.ToString(output).Replace("-", "") + ".jpg";

            if (!GlobalConfigInstance.m_IsolatedStorage.FileExists(filePath))
            {
                try
                {
                    using (IsolatedStorageFileStream rs = GlobalConfigInstance.m_IsolatedStorage.CreateFile(filePath))
                    {
                        BitmapImage picture = new BitmapImage();
                        picture.CreateOptions = BitmapCreateOptions.None;
                        picture.SetSource(srcStream);
                        WriteableBitmap writeableBitmap = null;

                        // Pictures over 786,432 pixels (768 × 1024) go through
                        // GetZoomWritableImage(768, false), and smaller ones are copied unchanged.
                        // Both are saved as JPEG at quality 85.
                        if (picture.PixelWidth * picture.PixelHeight > 768 * 1024)
                        {
                            writeableBitmap = picture.GetZoomWritableImage(768, false);
                        }
                        else
                        {
                            writeableBitmap = new WriteableBitmap(picture);
                        }                    

                        writeableBitmap.SaveJpeg(rs, writeableBitmap.PixelWidth, writeableBitmap.PixelHeight, 0, 85);
                    }
                }
                catch
                {
                    // A file left by a failed decode or save would pass the check above next time.
                    srcStream.Close();
                    GlobalConfigInstance.m_IsolatedStorage.DeleteFile(filePath);
                    throw;
                }
            }
            srcStream.Close();

            // The same path is returned whether the file was just written or already existed.
            return filePath;
        }

        public int GetImageCounts()
        {
            return PhotosInMediaLibrary.Count;
        }

        static PictureCollection PhotosInMediaLibrary = new MediaLibrary().Pictures;
    }
}
