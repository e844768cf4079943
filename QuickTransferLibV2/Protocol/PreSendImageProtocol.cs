/*
 * Sends PreSendImage with picture id, receivers, message and a send index; the reply carries its
 * own _sendIndex, an _uploadURL and a ReceiverInfo list.
 */
namespace QuickTransferLibV2.Protocol
{
    public class PreSendImageProtocol : ProtocolBase<PreSendImage_Response>
    {
        #region Constructor
        public PreSendImageProtocol(string certigierID, long pictureId, string receivers, string message, string imageName, uint sendIndex, ProtocolCallback<PreSendImage_Response> callback)
            : base(certigierID, callback)
        {
            m_Request["_pictureId"] = pictureId;
            m_Request["_receivers"] = receivers;
            m_Request["_textMessage"] = message;
            // Only the file name goes out, e.g. folder/a.jpg becomes a.jpg; a null imageName stays
            // null.
            m_Request["_imageName"] = System.IO.Path.GetFileName(imageName);
            m_Request["_sendIndex"] = sendIndex;
        }
        #endregion
    }
}
