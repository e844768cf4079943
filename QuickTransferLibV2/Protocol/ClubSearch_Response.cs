/*
 * Reply to ClubSearch, with ClubInfoValue's three list and paging fields at top level.
 */
using System.Collections.Generic;

namespace QuickTransferLibV2.Protocol
{
    public class ClubSearch_Response : ResponseBase
    {
        #region Fields
        public List<ClubDetailCotent> _clubDetialList;
        public int _haveNextItem;
        public int _nextPos;
        #endregion
    }
}
