/*
 * Reply to FaceList: its FaceInfo entries, null if the key is absent.
 */
using System.Collections.Generic;

namespace QuickTransferLibV2.Protocol
{
    public class FaceList_Response : ResponseBase
    {
        #region Fields
        public List<FaceInfo> _faceList;
        #endregion
    }
}
