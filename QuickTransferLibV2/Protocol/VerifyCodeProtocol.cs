/*
 * Sends VerifyCode with a phone number and code; the base receives null, so no _certigierID key is
 * sent.
 */
namespace QuickTransferLibV2.Protocol
{
    public class VerifyCodeProtocol : ProtocolBase<VerifyCode_Response>
    {
        #region Constructor
        public VerifyCodeProtocol(string phoneNumber, string verifyCode, ProtocolCallback<VerifyCode_Response> callback)
            : base(null, callback)
        {
            m_Request["_phoneNumber"] = phoneNumber;
            m_Request["_verifyCode"] = verifyCode;
        }
        #endregion
    }
}
