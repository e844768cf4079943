/*
 * Sends GetUserInfo with nothing but _certigierID; the reply holds _accountId, _nikename and
 * _headIcon.
 */
namespace QuickTransferLibV2.Protocol
{
    public class GetUserInfoProtocol : ProtocolBase<GetUserInfo_Response>
    {
        #region Constructor
        public GetUserInfoProtocol(string certigierID, ProtocolCallback<GetUserInfo_Response> callback)
            : base(certigierID, callback)
        {
        }
        #endregion
    }
}
