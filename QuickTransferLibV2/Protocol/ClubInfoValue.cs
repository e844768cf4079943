/*
 * A page of ClubDetailCotent entries together with _haveNextItem and _nextPos as the server sends
 * them.
 */
using System.Collections.Generic;

namespace QuickTransferLibV2.Protocol
{
    public class ClubInfoValue
    {
        #region Fields
        public List<ClubDetailCotent> _clubDetialList;
        public int _haveNextItem;
        public int _nextPos;
        #endregion
    }
}
