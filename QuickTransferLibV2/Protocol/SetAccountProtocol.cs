/*
 * Updates account type and nickname, sent as SetAccount, and optionally a head icon: the icon path
 * is kept until PrepareRequest, which then adds the file name and its Base64 content on the worker
 * thread.
 */
namespace QuickTransferLibV2.Protocol
{
    public class SetAccountProtocol : ProtocolBase<SetAccount_Response>
    {
        #region Constructor
        public SetAccountProtocol(string certigierID, int accountType, string nickName, string headIconPath, ProtocolCallback<SetAccount_Response> callback)
            : base(certigierID, callback)
        {
            m_Request["_accountType"] = accountType;
            m_Request["_nickName"] = nickName;
            m_HeadIconPath = headIconPath;
        }
        #endregion

        #region Fields
        private readonly string m_HeadIconPath;
        #endregion

        #region Helpers
        protected override void PrepareRequest()
        {
            // With a null or empty path neither icon key is sent.
            if (!string.IsNullOrEmpty(m_HeadIconPath))
            {
                m_Request["_headIconName"] = System.IO.Path.GetFileName(m_HeadIconPath);
                // A path to a missing file still sends _headIconName, with _headIconData null.
                m_Request["_headIconData"] = ReadIsolatedFileBase64(m_HeadIconPath);
            }
        }
        #endregion
    }
}
