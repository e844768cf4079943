// Stands in for ExifLib's ExifReader: reads a picture's EXIF orientation through MetadataExtractor.
using System.IO;
using System.Linq;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;

namespace ExifLib
{
    public static class ExifReader
    {
        #region Methods
        /// <summary>
        /// Reads the orientation tag; the stream is left where it was, as the callers hand it on to
        /// SetSource right after. A picture without one (or not readable) gives Undefined.
        /// </summary>
        public static JpegInfo ReadJpeg(Stream stream, string fileName)
        {
            JpegInfo info = new JpegInfo();
            long position = stream.Position;
            try
            {
                ExifIfd0Directory ifd0 = ImageMetadataReader.ReadMetadata(stream).OfType<ExifIfd0Directory>().FirstOrDefault();
                int orientation;
                if (ifd0 != null && ifd0.TryGetInt32(ExifDirectoryBase.TagOrientation, out orientation) && orientation >= 1 && orientation <= 8)
                {
                    info.Orientation = (ExifOrientation)orientation;
                }
            }
            catch (ImageProcessingException)
            {
            }
            finally
            {
                stream.Position = position;
            }
            return info;
        }
        #endregion
    }
}
