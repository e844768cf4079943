/*
 * Uploads a picture to a club, sent as ClubUploadPic: the text fields enter the request at
 * construction, while the image file is read and Base64-encoded later in PrepareRequest on the
 * worker thread.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ClubUploadPicProtocol : ProtocolBase<ClubUploadPic_Response>
    {
        #region Constructor
        public ClubUploadPicProtocol(string certigierID, long clubId, string message, string fileName, string imagePath, ProtocolCallback<ClubUploadPic_Response> callback)
            : base(certigierID, callback)
        {
            m_Request["_clubId"] = clubId;
            m_Request["_pictureContent"] = message;
            m_Request["_fileName"] = fileName;
            m_ImagePath = imagePath;
        }
        #endregion

        #region Fields
        /// <summary>
        /// Path inside the application's isolated storage, not a file-system path.
        /// </summary>
        private readonly string m_ImagePath;
        #endregion

        #region Helpers
        protected override void PrepareRequest()
        {
            // Read at send time, so the file must still exist when the request runs; a missing
            // file sends _imageData as null instead of failing.
            m_Request["_imageData"] = ReadIsolatedFileBase64(m_ImagePath);
        }
        #endregion
    }
}
