/*
 * Sends Logon with phone number, password and language and no _certigierID key; the reply's
 * RegisterInfo holds a _certigierID value.
 */
namespace QuickTransferLibV2.Protocol
{
    public class LogonProtocol : ProtocolBase<Logon_Response>
    {
        #region Constructor
        public LogonProtocol(string phoneNumber, string password, int language, ProtocolCallback<Logon_Response> callback)
            : base(null, callback)
        {
            m_Request["_phoneNumber"] = phoneNumber;
            m_Request["_password"] = password;
            m_Request["_language"] = language;
        }
        #endregion
    }
}
