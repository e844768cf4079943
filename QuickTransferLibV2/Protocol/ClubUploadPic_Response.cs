/*
 * Reply to ClubUploadPic, carrying a _pictureId for the upload.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ClubUploadPic_Response : ResponseBase
    {
        #region Fields
        public long _pictureId;
        #endregion
    }
}
