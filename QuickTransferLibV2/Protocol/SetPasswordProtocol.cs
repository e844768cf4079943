/*
 * Sends SetPassword with phone number and password; the base receives null, so no _certigierID key
 * is sent.
 */
namespace QuickTransferLibV2.Protocol
{
    public class SetPasswordProtocol : ProtocolBase<SetPassword_Response>
    {
        #region Constructor
        public SetPasswordProtocol(string phoneNumber, string password, ProtocolCallback<SetPassword_Response> callback)
            : base(null, callback)
        {
            m_Request["_phoneNumber"] = phoneNumber;
            m_Request["_password"] = password;
        }
        #endregion
    }
}
