/*
 * Requests one picture's details by id, sent as ClubGetPicDetail with _certigierID and _language;
 * the reply fills ClubGetPicDetail_Response.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ClubGetPicDetailProtocol : ProtocolBase<ClubGetPicDetail_Response>
    {
        #region Constructor
        public ClubGetPicDetailProtocol(string certigierID, long pictureId, int language, ProtocolCallback<ClubGetPicDetail_Response> callback)
            : base(certigierID, callback)
        {
            m_Request["_pictureId"] = pictureId;
            m_Request["_language"] = language;
        }
        #endregion
    }
}
