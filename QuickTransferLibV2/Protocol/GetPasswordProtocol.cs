/*
 * Passes a null certigierID, so the GetPassword request carries only _phoneNumber and no
 * _certigierID key.
 */
namespace QuickTransferLibV2.Protocol
{
    public class GetPasswordProtocol : ProtocolBase<GetPassword_Response>
    {
        #region Constructor
        public GetPasswordProtocol(string phoneNumber, ProtocolCallback<GetPassword_Response> callback)
            : base(null, callback)
        {
            m_Request["_phoneNumber"] = phoneNumber;
        }
        #endregion
    }
}
