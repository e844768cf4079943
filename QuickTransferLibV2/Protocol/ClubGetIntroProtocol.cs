/*
 * Requests the club list for one language, sent as ClubGetIntro with _certigierID and _language.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ClubGetIntroProtocol : ProtocolBase<ClubGetIntro_Response>
    {
        #region Constructor
        public ClubGetIntroProtocol(string certigierID, int language, ProtocolCallback<ClubGetIntro_Response> callback)
            : base(certigierID, callback)
        {
            m_Request["_language"] = language;
        }
        #endregion
    }
}
