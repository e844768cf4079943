/*
 * View model for one row. Progress, Status and IsPauseMessage raise PropertyChanged on every set,
 * even when the value is the same. The other properties are plain and are filled once when the row
 * is built.
 */
using System;
using System.ComponentModel;

namespace QuickTransferLibV2.Database
{
    /// <summary>
    /// A row of the message list. IsPauseMessage is the row's toggle: checked means paused.
    /// </summary>
    public class MessageItemContent : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts true, so a new row shows as paused.
        /// </summary>
        private bool m_IsPauseMessage = true;
        private int m_Progress;
        private MessageStatus m_Status;

        public event PropertyChangedEventHandler PropertyChanged;

        public int MessageId { get; set; }
        public string ImagePath { get; set; }
        public string TextMessage { get; set; }
        public bool SendOrReceive { get; set; }
        public DateTime SendTime { get; set; }

        public bool IsPauseMessage
        {
            get { return m_IsPauseMessage; }
            set { m_IsPauseMessage = value; NotifyPropertyChanged("IsPauseMessage"); }
        }

        public int Progress
        {
            get { return m_Progress; }
            set { m_Progress = value; NotifyPropertyChanged("Progress"); }
        }

        public MessageStatus Status
        {
            get { return m_Status; }
            set { m_Status = value; NotifyPropertyChanged("Status"); }
        }

        /// <summary>
        /// Makes bindings on SendTime ("n minutes ago") read it again.
        /// </summary>
        public void UpdataMessageTime()
        {
            // SendTime itself is unchanged; raising the event lets bindings work out the relative
            // text again as time passes.
            NotifyPropertyChanged("SendTime");
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            // No subscribers means the change is not announced.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
