/*
 * Asks for a page of one club's pictures, sent as ClubGetDetail, the name ProtocolBase derives
 * from the class name; every constructor argument becomes one request key.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ClubGetDetailProtocol : ProtocolBase<ClubGetDetail_Response>
    {
        #region Constructor
        public ClubGetDetailProtocol(string certigierID, long clubId, int detailType, int sort, int language, int pageSize, int startPos, ProtocolCallback<ClubGetDetail_Response> callback)
            : base(certigierID, callback)
        {
            m_Request["_clubId"] = clubId;
            m_Request["_detailType"] = detailType;
            m_Request["_sort"] = sort;
            m_Request["_language"] = language;
            m_Request["_pageSize"] = pageSize;
            // _pageSize and _startPos go out unchanged; the reply's ClubInfoValue holds _nextPos
            // and _haveNextItem.
            m_Request["_startPos"] = startPos;
        }
        #endregion
    }
}
