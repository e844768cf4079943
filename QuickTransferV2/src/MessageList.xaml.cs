/*
 * A user control that lists message items from the shared GlobalConfigInstance.MsgItemViewModel
 * and lets the user start or stop each item's HTTP transfer. AddMessageCollection stores a sorted
 * copy of a caller's messages, and each LoadMoreItems call appends the next five to the view model
 * the list is bound to. Toggle handlers look up the full message in
 * GlobalConfigInstance.SendMsgViewModel by the item's id and start or stop a task in HttpTaskPool.
 * Progress and completion callbacks write back through SetMessageProgress, SetMessageStatus and
 * PauseMessage. Image taps and selection changes are raised to the host as events.
 */
using QuickTransferLibV2;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Database;
using QuickTransferLibV2.Internet;
using QuickTransferLibV2.Logs;
using QuickTransferLibV2.Misc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace QuickTransferV2
{
    public partial class MessageList : UserControl
    {
        public delegate void MessageItemTap(MessageContent sender);
        public delegate void MessageSelectionChanged(object sender, SelectionChangedEventArgs e);
        public event MessageItemTap OnMessageItemTap;
        public event MessageSelectionChanged OnSelectionChanged;

        public IList SelectedItems { get { return lstMessage.SelectedItems; } }
        /// <summary>
        /// Setting is ignored while the view model or its item list is null or empty, so selection
        /// mode can only change with at least one item loaded; reading returns the inner list's own
        /// state.
        /// </summary>
        public bool IsSelectionEnable
        {
            get { return lstMessage.IsSelectionEnabled; }
            set 
            {
                if (null != m_MsgItemCollection && null != m_MsgItemCollection.AllMessageItems && m_MsgItemCollection.AllMessageItems.Count > 0)
                {
                    lstMessage.IsSelectionEnabled = value;
                }
            }
        }
         
        /// <summary>
        /// Global view model shared by reference; clearing it in the constructor empties the items
        /// for every other user of the same instance.
        /// </summary>
        private MessageItemCollection m_MsgItemCollection = GlobalConfigInstance.MsgItemViewModel;
        public MessageList()
        {
            InitializeComponent();
            try
            {
                // Clears existing items before binding so the control starts empty; any exception
                // here is logged as fatal and the list is left unbound.
                m_MsgItemCollection.AllMessageItems.Clear();
                lstMessage.ItemsSource = m_MsgItemCollection.AllMessageItems;
            }
            catch (Exception e)
            {
                Logger.LoggerToFile(LOGGER_LEVEL.LOGLEVEL_FATAL, e.Message);
            }
        }

        public void RemoveMessageItem(MessageItemContent item)
        {
            m_MsgItemCollection.RemoveMessageItem(item);
        }

        public void SetMessageProgress(int messageId, int percent)
        {
            m_MsgItemCollection.SetMessageProgress(messageId, percent);
        }

        public void SetMessageStatus(int messageId, MessageStatus msgStatus)
        {
            m_MsgItemCollection.SetMessageStatus(messageId, msgStatus);
        }

        public void PauseMessage(int messageId, bool bPause)
        {
            // Only the first item with a matching id is changed; no match leaves everything as it
            // was.
            var findMsgItems = m_MsgItemCollection.AllMessageItems.Where(v => v.MessageId == messageId);
            if (findMsgItems.Any())
                findMsgItems.First().IsPauseMessage = bPause;
        }

        public void UpdataMessageTime()
        {
            foreach (var Msgitem in m_MsgItemCollection.AllMessageItems)
            {
                Msgitem.UpdataMessageTime();
            }
        }

        /// <summary>
        /// Keeps a copy ordered by AutoId descending for LoadMoreItems to page through; a null
        /// argument leaves the previous copy in place. Nothing is shown until LoadMoreItems runs.
        /// </summary>
        public void AddMessageCollection(ObservableCollection<MessageContent> sendMessages)
        {
            if (null != sendMessages)
            {
                // then sort !
                m_AllMessageCollection = new ObservableCollection<MessageContent>(sendMessages.OrderByDescending(v => v.AutoId));
            }
        }

        private ObservableCollection<MessageContent> m_AllMessageCollection = null;
        private int m_LoadItemsCount = 0;
        /// <summary>
        /// Appends the next page of up to five stored messages to the view model and returns true
        /// only while more remain. Example with 12 messages: calls load indexes 0–4 (true), 5–9
        /// (true), then 10–11 (false), and later calls add nothing and return false. Also returns
        /// false if AddMessageCollection has stored no list.
        /// </summary>
        public bool LoadMoreItems()
        {
            if (null == m_AllMessageCollection) return false;
            const int LIMIT_COUNT_PER_LIST = 5;
            if (m_LoadItemsCount < m_AllMessageCollection.Count())
            {
                ObservableCollection<MessageContent> itemCollection = new ObservableCollection<MessageContent>();
                // Caps the page at whatever remains, so the index never passes the end of the
                // stored list.
                int MaxLoadCount = Math.Min(LIMIT_COUNT_PER_LIST, m_AllMessageCollection.Count - m_LoadItemsCount);
                for (int i = 0; i < MaxLoadCount; i++)
                {
                    itemCollection.Add(m_AllMessageCollection[m_LoadItemsCount++]);
                }
                m_MsgItemCollection.AddMessageCollection(itemCollection);
                if (m_LoadItemsCount < m_AllMessageCollection.Count()) return true;
                else return false;
            }
            return false;
        }

        /// <summary>
        /// Stops the HTTP task keyed by the item's MessageId, but only for a message found in
        /// SendMsgViewModel whose status is MESSAGE_NOSEND; otherwise the toggle leaves transfers
        /// alone.
        /// </summary>
        private void HttpTransfer_Checked(object sender, RoutedEventArgs e)
        {
            MessageItemContent item = (sender as FrameworkElement).DataContext as MessageItemContent;
            var currentMessage = GlobalConfigInstance.SendMsgViewModel.GetMessageContentById(item.MessageId);
            if (null == currentMessage) return;
            if (currentMessage.CurrentStatus != MessageStatus.MESSAGE_NOSEND) return;

            HttpTaskPool.StopHttpTransferTask(item.MessageId);
        }

        private void HttpTransfer_Unchecked(object senders, RoutedEventArgs e)
        {
            var item = (senders as FrameworkElement).DataContext as MessageItemContent;
            var currentMessage = GlobalConfigInstance.SendMsgViewModel.GetMessageContentById(item.MessageId);
            if (null == currentMessage) return;
            // Sent messages start only from MESSAGE_NOSEND; received messages go on to a download
            // whatever their status.
            if (currentMessage.CurrentStatus != MessageStatus.MESSAGE_NOSEND && currentMessage.SendOrReceive) return;
            // SendOrReceive true starts a task of type TRANSFER_TYPE_UPDATE, false one of type
            // TRANSFER_TYPE_DOWN; both pass ImageURL, ImagePath and AutoId as the task id.
            if (currentMessage.SendOrReceive)
            {
                TransferType type = TransferType.TRANSFER_TYPE_UPDATE;
                string strServerUrl = currentMessage.ImageURL;
                string strReceivePath = currentMessage.ImagePath;
                long lTaskId = currentMessage.AutoId;

                // Progress and status are addressed by AutoId, which has to match the item's
                // MessageId for the row to update.
                var ProcessChangedHandler = new ProgressChangedEventHandler((sender, ev) =>
                {
                    SetMessageProgress(currentMessage.AutoId, ev.ProgressPercentage);
                });
                var OnCompletedHandler = new RunWorkerCompletedEventHandler((sender, ev) =>
                {
                    var sendTask = (sender) as HttpTransferTask;
                    // Cancel and error both return the row to MESSAGE_NOSEND so it can be toggled
                    // again; only success also updates SendMsgViewModel.
                    if (ev.Cancelled)
                    {
                        Logger.LoggerToFile(LOGGER_LEVEL.trace, "{0} tastk Cancle", sendTask.TaskContext.ServerURL);
                        SetMessageStatus(currentMessage.AutoId, MessageStatus.MESSAGE_NOSEND);
                    }
                    else if (null != ev.Error)
                    {
                        Logger.LoggerToFile(LOGGER_LEVEL.eLOGGER_LEVEL_ERROR, "{0} tastk  Error: {1} ", sendTask.TaskContext.ServerURL, ev.Error.Message);
                        SetMessageStatus(currentMessage.AutoId, MessageStatus.MESSAGE_NOSEND);
                    }
                    else
                    {
                        SetMessageStatus(currentMessage.AutoId, MessageStatus.MESSAGE_SUCCESS);
                        GlobalConfigInstance.SendMsgViewModel.SetMesssageStatus(currentMessage.AutoId, MessageStatus.MESSAGE_SUCCESS);
                    }
                    // Runs after every outcome and sets the item's IsPauseMessage to true.
                    PauseMessage(currentMessage.AutoId, true);
                });
                HttpTaskPool.CreateHttpTransferTask(type, strServerUrl, strReceivePath, lTaskId, ProcessChangedHandler, OnCompletedHandler);
            }
            else
            {
                TransferType transfertype = TransferType.TRANSFER_TYPE_DOWN;
                string strServerUrl = currentMessage.ImageURL;
                string strReceivePath = currentMessage.ImagePath;
                long lTaskId = currentMessage.AutoId;

                var ProcessChangedHandler = new ProgressChangedEventHandler((sender, ev) =>
                {
                    SetMessageProgress(currentMessage.AutoId, ev.ProgressPercentage);
                });
                var OnCompletedHandler = new RunWorkerCompletedEventHandler((sender, ev) =>
                {
                    var downTask = (sender) as HttpTransferTask;
                    if (ev.Cancelled)
                    {
                        Logger.LoggerToFile(LOGGER_LEVEL.trace, "{0} tastk Cancle", downTask.TaskContext.ServerURL);
                        SetMessageStatus(currentMessage.AutoId, MessageStatus.MESSAGE_NOSEND);
                    }
                    else if (null != ev.Error)
                    {
                        Logger.LoggerToFile(LOGGER_LEVEL.eLOGGER_LEVEL_ERROR, "{0} tastk  Error: {1} ", downTask.TaskContext.ServerURL, ev.Error.Message);
                        SetMessageStatus(currentMessage.AutoId, MessageStatus.MESSAGE_NOSEND);
                    }
                    else
                    {
                        // A finished download shows MESSAGE_FINISH in the list but is recorded as
                        // MESSAGE_SUCCESS in SendMsgViewModel.
                        SetMessageStatus(currentMessage.AutoId, MessageStatus.MESSAGE_FINISH);
                        GlobalConfigInstance.SendMsgViewModel.SetMesssageStatus(currentMessage.AutoId, MessageStatus.MESSAGE_SUCCESS);
                        // done !
                    }
                    PauseMessage(currentMessage.AutoId, true);
                });
                HttpTaskPool.CreateHttpTransferTask(transfertype, strServerUrl, strReceivePath, lTaskId, ProcessChangedHandler, OnCompletedHandler);
            }
        }

        /// <summary>
        /// Raises OnMessageItemTap with the full message only when it is found, its ImagePath
        /// passes RegexFormat.IsVaildImagePath and a handler is attached.
        /// </summary>
        private void image_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var msgContent = (sender as FrameworkElement).DataContext as MessageItemContent;
            if (null != msgContent)
            {
                var message = GlobalConfigInstance.SendMsgViewModel.GetMessageContentById(msgContent.MessageId);
                if (null != message && RegexFormat.IsVaildImagePath(message.ImagePath) && null != OnMessageItemTap)
                    OnMessageItemTap(message);
            }
        }

        /// <summary>
        /// Forwards the inner list's selection change unchanged to OnSelectionChanged subscribers,
        /// if there are any.
        /// </summary>
        private void lstMessage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (null != OnSelectionChanged)
                OnSelectionChanged(sender, e);
        }
    }
}
