/*
 * Reply to ClubGetPicDetail: the picture's counters, club, phone number, text and image URL, each
 * missing key leaving its field at 0 or null.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ClubGetPicDetail_Response : ResponseBase
    {
        #region Fields
        public int _scanCount;
        public int _likeCount;
        public int _tranCount;
        public long _clubId;
        public string _phoneNumber;
        public string _pictureContent;
        public int _hasLike;
        public string _imageURL;
        #endregion
    }
}
