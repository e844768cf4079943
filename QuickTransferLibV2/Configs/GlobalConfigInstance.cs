using System.IO.IsolatedStorage;
using QuickTransferLibV2.Database;

namespace QuickTransferLibV2.Configs
{
    /// <summary>
    /// Application-wide state, ready on first use: the isolated store (with the folders the pages
    /// write to), the account and message stores, and the view models.
    /// </summary>
    public static class GlobalConfigInstance
    {
        public static IsolatedStorageFile m_IsolatedStorage = IsolatedStorageFile.GetUserStoreForApplication();
        public static LogonUserInfoViewModel LogonUserInfo = new LogonUserInfoViewModel();
        public static SendMsgViewModel SendMsgViewModel = new SendMsgViewModel();
        public static MessageItemCollection MsgItemViewModel = new MessageItemCollection();
        public static FaceContentViewModel FaceViewModel = new FaceContentViewModel();
        public static AdminConfigViewModel AdminConfigViewModel = new AdminConfigViewModel();

        static GlobalConfigInstance()
        {
            foreach (string folder in new string[] { "SendImage", "HeadIcon" })
            {
                if (!m_IsolatedStorage.DirectoryExists(folder))
                {
                    m_IsolatedStorage.CreateDirectory(folder);
                }
            }
        }
    }
}
