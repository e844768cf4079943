/*
 * Reply to ClubGetIntro: a list of ClubIntroInfo records read from _clubInfoValue.
 */
using System.Collections.Generic;

namespace QuickTransferLibV2.Protocol
{
    public class ClubGetIntro_Response : ResponseBase
    {
        #region Fields
        public List<ClubIntroInfo> _clubInfoValue;
        #endregion
    }
}
