/*
 * Searches club pictures by text, sent as ClubSearch; the reply holds the same list and paging
 * fields as ClubInfoValue.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ClubSearchProtocol : ProtocolBase<ClubSearch_Response>
    {
        #region Constructor
        public ClubSearchProtocol(string certigierID, string searchText, int searchType, int language, int pageSize, int startPos, ProtocolCallback<ClubSearch_Response> callback)
            : base(certigierID, callback)
        {
            // A null searchText is still stored and is serialized as JSON null, not left out.
            m_Request["_searchText"] = searchText;
            m_Request["_searchType"] = searchType;
            m_Request["_language"] = language;
            m_Request["_pageSize"] = pageSize;
            m_Request["_startPos"] = startPos;
        }
        #endregion
    }
}
