/*
 * Sends ClubSetPicCount with a picture id and a _counterType number; the reply has no fields
 * beyond ResponseBase.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ClubSetPicCountProtocol : ProtocolBase<ClubSetPicCount_Response>
    {
        #region Constructor
        public ClubSetPicCountProtocol(string certigierID, long pictureId, int counterType, ProtocolCallback<ClubSetPicCount_Response> callback)
            : base(certigierID, callback)
        {
            m_Request["_pictureId"] = pictureId;
            m_Request["_counterType"] = counterType;
        }
        #endregion
    }
}
