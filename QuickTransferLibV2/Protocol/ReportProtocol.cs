using System.Collections.Generic;

namespace QuickTransferLibV2.Protocol
{
    /// <summary>
    /// A notice to the server whose answer nobody reads: SendImageFinished, MsgReaded.
    /// </summary>
    internal class ReportProtocol : ProtocolBase<ResponseBase>
    {
        #region Constructor
        public ReportProtocol(string protocolName, string certigierID, IDictionary<string, object> fields)
            : base(certigierID, null, protocolName)
        {
            foreach (KeyValuePair<string, object> field in fields)
            {
                m_Request[field.Key] = field.Value;
            }
        }
        #endregion
    }
}
