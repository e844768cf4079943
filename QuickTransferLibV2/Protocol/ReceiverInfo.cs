/*
 * One receiver in a PreSendImage reply; _registerInfo is read as a REGISTERINFO_CODE number.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ReceiverInfo
    {
        #region Fields
        public REGISTERINFO_CODE _registerInfo;
        public string _phoneNumber;
        public string _messageURL;
        #endregion
    }
}
