/*
 * Requests a verify code for a phone number and language, sent as GetVerifyCode; the null
 * certigierID keeps _certigierID out of the request.
 */
namespace QuickTransferLibV2.Protocol
{
    public class GetVerifyCodeProtocol : ProtocolBase<GetVerifyCode_Response>
    {
        #region Constructor
        public GetVerifyCodeProtocol(string phoneNumber, int language, ProtocolCallback<GetVerifyCode_Response> callback)
            : base(null, callback)
        {
            m_Request["_phoneNumber"] = phoneNumber;
            m_Request["_language"] = language;
        }
        #endregion
    }
}
