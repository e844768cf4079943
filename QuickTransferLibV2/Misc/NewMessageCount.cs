/*
 * A single shared, bindable counter of received messages whose status is not yet read.
 * GetNewMsgCount recounts from the message view model, and the setter notifies bound UI.
 */
using System.ComponentModel;
using System.Linq;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Database;

namespace QuickTransferLibV2.Misc
{
    /// <summary>
    /// The number of received pictures not yet viewed, bindable as NewMsgCount.
    /// </summary>
    public class NewMessageCount : INotifyPropertyChanged
    {
        public static NewMessageCount m_NewMsgCount = new NewMessageCount();

        private int m_Count;

        public event PropertyChangedEventHandler PropertyChanged;

        public int NewMsgCount
        {
            get { return m_Count; }
            private set
            {
                m_Count = value;
                // Notification is raised on every assignment, even when the count has not changed.
                if (null != PropertyChanged)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("NewMsgCount"));
                }
            }
        }

        public void GetNewMsgCount()
        {
            // Received means SendOrReceive is false, and the whole message list is scanned on each
            // call.
            NewMsgCount = GlobalConfigInstance.SendMsgViewModel.GetAllMessageContent().Count(v => !v.SendOrReceive && v.CurrentStatus != MessageStatus.eMessageStatusReaded);
        }
    }
}
