/*
 * Reply to PreSendImage; receiverInfo has no leading underscore, so it binds only to a JSON key
 * spelled exactly receiverInfo.
 */
using System.Collections.Generic;

namespace QuickTransferLibV2.Protocol
{
    public class PreSendImage_Response : ResponseBase
    {
        #region Fields
        public List<ReceiverInfo> receiverInfo;
        public long _imageId;
        public string _uploadURL;
        public uint _sendIndex;
        #endregion
    }
}
