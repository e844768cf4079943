// Stand-in for Microsoft.Xna.Framework.Media.MediaLibrary: the phone's picture library is the folder named by QT_PICTURES.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Media
{
    public sealed class MediaLibrary : IDisposable
    {
        #region Properties

        internal static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("QT_PICTURES");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Pictures");
                }
                return folder;
            }
        }

        public PictureCollection Pictures
        {
            get { return new PictureCollection(Folder); }
        }

        #endregion

        #region Methods

        public Picture SavePicture(string name, Stream source)
        {
            return SavePicture(name, System.Windows.Media.Imaging.PixelCodec.ReadAll(source));
        }

        public Picture SavePicture(string name, byte[] imageBuffer)
        {
            string folder = Folder;
            Directory.CreateDirectory(folder);
            string fileName = Path.GetFileName(name.Replace('\\', '/'));
            if (!Path.HasExtension(fileName))
            {
                fileName += ".jpg";
            }
            string path = Path.Combine(folder, fileName);
            for (int i = 1; File.Exists(path); i++)
            {
                path = Path.Combine(folder, Path.GetFileNameWithoutExtension(fileName) + " (" + i + ")" + Path.GetExtension(fileName));
            }
            File.WriteAllBytes(path, imageBuffer);
            return new Picture(path);
        }

        /// <summary>
        /// Empty, since nothing is held open; the XNA library releases its resources here.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
