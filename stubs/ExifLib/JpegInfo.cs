// Stands in for ExifLib's JpegInfo: what ReadJpeg found in a picture.
namespace ExifLib
{
    public class JpegInfo
    {
        #region Fields
        public ExifOrientation Orientation;
        #endregion
    }
}
