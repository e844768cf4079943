/*
 * Reply to SetAccount, carrying a _headIcon string from the server.
 */
namespace QuickTransferLibV2.Protocol
{
    public class SetAccount_Response : ResponseBase
    {
        #region Fields
        public string _headIcon;
        #endregion
    }
}
