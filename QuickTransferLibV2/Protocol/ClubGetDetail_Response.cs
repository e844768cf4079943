/*
 * Reply to ClubGetDetail; _clubDetailValue stays null when the JSON lacks that key.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ClubGetDetail_Response : ResponseBase
    {
        #region Fields
        public ClubDetailValue _clubDetailValue;
        #endregion
    }
}
