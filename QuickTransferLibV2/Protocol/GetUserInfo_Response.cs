/*
 * Reply to GetUserInfo, its fields read from JSON keys of the same names.
 */
namespace QuickTransferLibV2.Protocol
{
    public class GetUserInfo_Response : ResponseBase
    {
        #region Fields
        public long _accountId;
        public string _nikename;
        public string _headIcon;
        #endregion
    }
}
