/*
 * One item of MsgReaded_Request pairing a send index and image id with a phone number; the
 * constructor only copies its arguments into the public fields.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ReceiveInfo
    {
        #region Fields
        public uint _sendIndex;
        public long _imageId;
        public string _phoneNumber;
        #endregion

        #region Constructor
        public ReceiveInfo(uint sendIndex, long imageId, string phoneNumber)
        {
            _sendIndex = sendIndex;
            _imageId = imageId;
            _phoneNumber = phoneNumber;
        }
        #endregion
    }
}
