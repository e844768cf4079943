/*
 * One picture entry of the _clubDetialList lists in ClubInfoValue and ClubSearch_Response, read
 * straight from JSON.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ClubDetailCotent
    {
        #region Fields
        public long _pictureId;
        public string _pictureName;
        public string _pictureImageURL;
        public int _pictureWidth;
        public int _pictureHeigh;
        #endregion
    }
}
