/*
 * Turns stored MessageContent items into observable rows, then finds rows by MessageId to update
 * their progress and status. Ids with no row are ignored.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace QuickTransferLibV2.Database
{
    /// <summary>
    /// The rows every MessageList shows; rows are matched by MessageId (= MessageContent.AutoId).
    /// </summary>
    public class MessageItemCollection
    {
        public ObservableCollection<MessageItemContent> AllMessageItems { get; private set; }

        public MessageItemCollection()
        {
            AllMessageItems = new ObservableCollection<MessageItemContent>();
        }

        public void AddMessageCollection(ObservableCollection<MessageContent> messages)
        {
            foreach (MessageContent item in messages)
            {
                // Values are copied when the row is added, so later changes to the MessageContent
                // reach the row only through these methods. Nothing prevents duplicates: adding a
                // message twice gives two rows, and FindItem then touches only the first.
                AllMessageItems.Add(new MessageItemContent
                {
                    MessageId = item.AutoId,
                    ImagePath = item.ImagePath,
                    TextMessage = item.TextMessage,
                    SendOrReceive = item.SendOrReceive,
                    SendTime = item.SendTime,
                    Status = item.CurrentStatus
                });
            }
        }

        public void RemoveMessageItem(MessageItemContent item)
        {
            // Matched by id, not by reference, so any row object carrying the same MessageId
            // removes the shown one.
            MessageItemContent found = FindItem(item.MessageId);
            if (found != null)
            {
                AllMessageItems.Remove(found);
            }
        }

        public void RemoveAllMessageItem()
        {
            // Clears every row at once; the stored messages themselves are untouched.
            AllMessageItems.Clear();
        }

        public void SetMessageProgress(int messageId, int percent)
        {
            MessageItemContent found = FindItem(messageId);
            if (found != null)
            {
                // The setter raises PropertyChanged, so bound progress bars update.
                found.Progress = percent;
            }
        }

        public void SetMessageStatus(int messageId, MessageStatus status)
        {
            MessageItemContent found = FindItem(messageId);
            if (found != null)
            {
                // Changes only the row; the stored message needs its own update through
                // SendMsgViewModel.
                found.Status = status;
            }
        }

        private MessageItemContent FindItem(int messageId)
        {
            return AllMessageItems.FirstOrDefault(v => v.MessageId == messageId);
        }
    }
}
