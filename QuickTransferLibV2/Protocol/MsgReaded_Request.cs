/*
 * A request body listing ReceiveInfo items; the constructor keeps the array passed in, not a copy,
 * so later changes to it show here.
 */
namespace QuickTransferLibV2.Protocol
{
    public class MsgReaded_Request
    {
        #region Fields
        public ReceiveInfo[] _receiveInfo;
        #endregion

        #region Constructor
        public MsgReaded_Request(ReceiveInfo[] items)
        {
            _receiveInfo = items;
        }
        #endregion
    }
}
