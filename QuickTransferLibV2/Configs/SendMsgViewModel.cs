/*
 * Holds one user's messages in memory after reading that user's JSON file, which is named by the
 * formatted number. Every public method takes the lock and first calls EnsureLoaded, either
 * directly or through GetMessageContentById. EnsureLoaded reloads whenever the logged-on user
 * differs from the user loaded. Each change rewrites the whole file through Save. The send counter
 * lives in its own file and is written on every increment. The lock is a Monitor and so is
 * reentrant, which lets the lock-taking methods call one another.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using QuickTransferLibV2.Database;
using QuickTransferLibV2.Misc;

namespace QuickTransferLibV2.Configs
{
    /// <summary>
    /// The sent and received picture messages of the logged-on user, kept in
    /// "/Messages/&lt;user&gt;.json" (and the send counter in "/Messages/&lt;user&gt;.index").
    /// A conversation is every message whose PhoneNumber (a comma list for a group send) holds the number.
    /// </summary>
    public class SendMsgViewModel
    {
        private const string MESSAGE_FOLDER = "/Messages/";
        private readonly object m_Lock = new object();
        private string m_UserName;
        private List<MessageContent> m_Messages = new List<MessageContent>();
        private uint m_SendIndex;

        #region Load and save
        public void LoadSendMsgContent(string userName)
        {
            lock (m_Lock)
            {
                // The formatted number is the file key, and EnsureLoaded compares in the same
                // form, so two spellings of one number share one file.
                m_UserName = HelperPhoneNumber.FormatPhoneNumber(userName);
                m_Messages = HelperFile.LoadJsonFile<List<MessageContent>>(MESSAGE_FOLDER + m_UserName + ".json") ?? new List<MessageContent>();
                string strIndex = HelperFile.LoadTextFile(MESSAGE_FOLDER + m_UserName + ".index");
                // A missing or empty index file starts the counter at 0. Text that is not a number
                // makes uint.Parse throw.
                m_SendIndex = string.IsNullOrEmpty(strIndex) ? 0 : uint.Parse(strIndex);
            }
        }

        /// <summary>
        /// Follows the logged-on user, so the store is right even when no page loaded it.
        /// </summary>
        private void EnsureLoaded()
        {
            UserInfo user = GlobalConfigInstance.LogonUserInfo.CurrentUserInfo;
            // With nobody logged on, whatever was loaded last stays in memory.
            if (user != null && HelperPhoneNumber.FormatPhoneNumber(user.UserName) != m_UserName)
            {
                LoadSendMsgContent(user.UserName);
            }
        }

        private void Save()
        {
            // Before the first load m_UserName is null, so changes stay in memory only.
            if (m_UserName != null)
            {
                HelperFile.SaveJsonFile(MESSAGE_FOLDER + m_UserName + ".json", m_Messages);
            }
        }
        #endregion

        #region Query
        public List<MessageContent> GetAllMessageContent()
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                // A new list sorted by AutoId, but its items are the stored objects.
                return m_Messages.OrderBy(v => v.AutoId).ToList();
            }
        }

        public MessageContent GetMessageContentById(int messageId)
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                return m_Messages.FirstOrDefault(v => v.AutoId == messageId);
            }
        }

        /// <summary>
        /// The conversation holding the message: every message with the same receivers. Null if the id is unknown.
        /// </summary>
        public ObservableCollection<MessageContent> GetMessageCollectionById(int messageId)
        {
            lock (m_Lock)
            {
                // Loads through GetMessageContentById, which calls EnsureLoaded under the same
                // reentrant lock.
                MessageContent message = GetMessageContentById(messageId);
                if (message == null)
                {
                    return null;
                }
                string strNumbers = NormalizeNumbers(message.PhoneNumber);
                // Numbers are compared part by part, in order, after FormatPhoneNumber and
                // RemoveLocationNumber. A send to "A,B" and one to "B,A" therefore fall into
                // different conversations.
                return new ObservableCollection<MessageContent>(m_Messages.Where(v => NormalizeNumbers(v.PhoneNumber) == strNumbers).OrderBy(v => v.AutoId));
            }
        }

        public ObservableCollection<MessageContent> GetMessageCollectionByPhoneNumber(string phoneNumber)
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                // A group message appears in the conversation of every number in its list.
                return new ObservableCollection<MessageContent>(m_Messages.Where(v => HasPhoneNumber(v, phoneNumber)).OrderBy(v => v.AutoId));
            }
        }

        public MessageContent GetNewestUnReadedMsg()
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                // Only messages with SendOrReceive false and a status other than read count. The
                // one with the highest AutoId, meaning the latest added, wins; null if none.
                return m_Messages.Where(v => !v.SendOrReceive && v.CurrentStatus != MessageStatus.eMessageStatusReaded).OrderByDescending(v => v.AutoId).FirstOrDefault();
            }
        }
        #endregion

        #region Changes
        public uint GetNextSendIndex()
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                // Incremented before saving, so the first index handed out is 1, and the count
                // carries on after a restart. At uint.MaxValue it wraps to 0 in the default
                // unchecked context.
                m_SendIndex++;
                if (m_UserName != null)
                {
                    HelperFile.SaveTextFile(MESSAGE_FOLDER + m_UserName + ".index", m_SendIndex.ToString());
                }
                return m_SendIndex;
            }
        }

        /// <summary>
        /// Stores a sent or received message and gives it its AutoId.
        /// </summary>
        public void AddSendMsgContent(MessageContent message)
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                // Max plus one, so deleting the highest message frees its id: with ids 1, 2 and 3
                // and 3 deleted, the next message gets 3 again.
                message.AutoId = m_Messages.Count == 0 ? 1 : m_Messages.Max(v => v.AutoId) + 1;
                m_Messages.Add(message);
                Save();
            }
        }

        public void SetMesssageStatus(int messageId, MessageStatus status)
        {
            lock (m_Lock)
            {
                MessageContent message = GetMessageContentById(messageId);
                if (message != null)
                {
                    // Changes the stored object, so any caller holding it sees the new status.
                    message.CurrentStatus = status;
                    Save();
                }
            }
        }

        public void DeleteMessage(int messageId, string phoneNumber)
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                // Removes the message with this AutoId, if there is one, then saves even when
                // nothing was removed.
                m_Messages.RemoveAll(v => v.AutoId == messageId);
                Save();
            }
        }

        public void DeleteAllMessage(string phoneNumber)
        {
            lock (m_Lock)
            {
                EnsureLoaded();
                // A group message goes as well when its list holds the number, so other members
                // lose it too.
                m_Messages.RemoveAll(v => HasPhoneNumber(v, phoneNumber));
                Save();
            }
        }
        #endregion

        #region Numbers
        private static string NormalizeNumbers(string phoneNumbers)
        {
            // A null list becomes one empty part, and each part is normalized before rejoining
            // with commas.
            return string.Join(",", (phoneNumbers ?? string.Empty).Split(',').Select(v => HelperPhoneNumber.RemoveLocationNumber(HelperPhoneNumber.FormatPhoneNumber(v))));
        }

        private static bool HasPhoneNumber(MessageContent message, string phoneNumber)
        {
            // True when any comma-separated part is the same number as phoneNumber under
            // IsSamePhoneNumber.
            return (message.PhoneNumber ?? string.Empty).Split(',').Any(v => HelperPhoneNumber.IsSamePhoneNumber(v, phoneNumber));
        }
        #endregion
    }
}
