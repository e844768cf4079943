/*
 * Requests the face list for one language, sent as FaceList with the caller's _certigierID.
 */
namespace QuickTransferLibV2.Protocol
{
    public class FaceListProtocol : ProtocolBase<FaceList_Response>
    {
        #region Constructor
        public FaceListProtocol(string certigierID, int language, ProtocolCallback<FaceList_Response> callback)
            : base(certigierID, callback)
        {
            m_Request["_language"] = language;
        }
        #endregion
    }
}
