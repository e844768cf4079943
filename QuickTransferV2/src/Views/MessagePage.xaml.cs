/*
 * Shows the message thread for one phone number and lets the user select, delete or clear
 * messages, load more, and start a new image message from the photo chooser, the camera or the
 * faces page. OnNavigatedTo picks one of two entry modes from the query string, MessageId or
 * PhoneNumber. It sets m_PhoneNumber, which the delete handlers and every outgoing navigation URI
 * reuse, and m_NavigatedBySend, which decides where Back goes. For an unsent message it restarts
 * the upload, and a successful upload runs CheckReceiverStatus, which may offer an SMS to
 * unregistered receivers. While the page is shown, a one-minute timer refreshes the displayed
 * message times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.IO;
using System.Windows.Media;
using System.Collections.ObjectModel;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Protocol;
using QuickTransferLibV2.Logs;
using System.Windows.Threading;
using QuickTransferLibV2.Database;
using QuickTransferLibV2.Misc;
using System.IO.IsolatedStorage;
using QuickTransferLibV2.Procedure;
using ExifLib;
using Microsoft.Xna.Framework.Graphics;
using System.ComponentModel;
using Microsoft.Phone.Tasks;
using System.Security.Cryptography;
using QuickTransferLibV2.Internet;

namespace QuickTransferV2
{
    public partial class MessagePage : PhoneApplicationPage
    {
        /// <summary>
        /// Menu items are kept as fields so the delete label can be switched later and the More
        /// item can be removed once nothing is left to load.
        /// </summary>
        private ApplicationBarMenuItem m_AppBarEdit = new ApplicationBarMenuItem();
        private ApplicationBarMenuItem m_AppBarDelete = new ApplicationBarMenuItem();
        private ApplicationBarMenuItem m_AppBarMore = new ApplicationBarMenuItem();
        private string m_ImagePath = string.Empty;
        /// <summary>
        /// Set to true for the MessageId entry and false for the PhoneNumber entry; OnBackKeyPress
        /// reads it. The initial true applies when neither query key is present.
        /// </summary>
        private bool m_NavigatedBySend = true;
        /// <summary>
        /// Empty until OnNavigatedTo fills it. Delete calls strip non-digit characters via
        /// RegexFormat before passing it on, while navigation URIs append it unchanged.
        /// </summary>
        private string m_PhoneNumber = string.Empty;
        private DispatcherTimer m_CounterTimer = new DispatcherTimer();


        // 构造函数
        public MessagePage()
        {
            InitializeComponent();
            BuildApplicationBar();

            // Ticks every minute into OnCounterTimer; the timer only runs between OnNavigatedTo
            // and OnNavigatedFrom.
            m_CounterTimer.Interval = TimeSpan.FromMinutes(1);
            m_CounterTimer.Tick += new EventHandler(OnCounterTimer);

            // Tapping a message opens ReceivePage with that item's AutoId and the current
            // m_PhoneNumber.
            lstMessage.OnMessageItemTap += (sender) => { NavigationService.Navigate(new Uri("/Views/ReceivePage.xaml?FromUri=MessagePage&MessageId=" + sender.AutoId + "&PhoneNumber=" + m_PhoneNumber, UriKind.Relative)); };
            // Keeps the delete item's label in step with appBarDelete_Click: "delete" while
            // anything is selected, "clean" when the selection is empty.
            lstMessage.OnSelectionChanged += (sender, e) =>
            {
                MultiselectList list = sender as MultiselectList;
                if (list != null)
                {
                    if (list.SelectedItems.Count > 0)
                    {
                        m_AppBarDelete.Text = LanguagePackage.Language.APPBAR_MENU_DELETE;
                    }
                    else
                    {
                        m_AppBarDelete.Text = LanguagePackage.Language.APPBAR_MENU_CLEAN;
                    }
                }
            };
        }

        private void OnCounterTimer(object sender, EventArgs e)
        {
            lstMessage.UpdataMessageTime();
        }

        /// <summary>
        /// Builds a minimized application bar with three localized menu items. The handlers are
        /// attached after the items are added, and the delete item starts as "clean" because
        /// nothing is selected yet.
        /// </summary>
        private void BuildApplicationBar()
        {
            ApplicationBar = new ApplicationBar();

            ApplicationBar.BackgroundColor = Color.FromArgb(255, 76, 85, 94);
            ApplicationBar.ForegroundColor = Colors.White;

            ApplicationBar.Mode = ApplicationBarMode.Minimized;

            m_AppBarEdit.Text = LanguagePackage.Language.APPBAR_MENU_EDIT;
            m_AppBarDelete.Text = LanguagePackage.Language.APPBAR_MENU_CLEAN;
            m_AppBarMore.Text = LanguagePackage.Language.APPBAR_MENU_MORE;

            ApplicationBar.MenuItems.Add(m_AppBarEdit);
            ApplicationBar.MenuItems.Add(m_AppBarDelete);
            ApplicationBar.MenuItems.Add(m_AppBarMore);

            m_AppBarEdit.Click += new EventHandler(appBarEdit_Click);
            m_AppBarDelete.Click += new EventHandler(appBarDelete_Click);
            m_AppBarMore.Click += new EventHandler(appBarMore_Click);
        }

        /// <summary>
        /// Toggles selection mode on the list; selections made in this mode drive the delete label
        /// and the delete branch below.
        /// </summary>
        private void appBarEdit_Click(object sender, EventArgs e)
        {
            lstMessage.IsSelectionEnable = !lstMessage.IsSelectionEnable;
        }

        /// <summary>
        /// Works in two modes, each behind an OK/Cancel prompt that returns without changes on
        /// Cancel. Selected items are removed one by one; with no selection, every message for this
        /// phone number is cleared.
        /// </summary>
        private void appBarDelete_Click(object sender, EventArgs e)
        {
            if (lstMessage.SelectedItems.Count > 0)
            {
                if (MessageBox.Show(LanguagePackage.Language.INFO_TIP_MSG_DELETEMSG,
                    LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                {
                    return;
                }

                // The selection is copied first so the removal loop below does not enumerate
                // lstMessage.SelectedItems while items are being removed. Entries that are not
                // MessageItemContent are skipped.
                ObservableCollection<MessageItemContent> DeleteList = new ObservableCollection<MessageItemContent>();
                foreach (object item in lstMessage.SelectedItems)
                {
                    MessageItemContent content = item as MessageItemContent;
                    if (content != null)
                    {
                        DeleteList.Add(content);
                    }
                }

                foreach (MessageItemContent item in DeleteList)
                {
                    // Each message is removed from the stored messages (by id and digits-only
                    // phone number) and from the displayed item collection.
                    GlobalConfigInstance.SendMsgViewModel.DeleteMessage(item.MessageId,RegexFormat.RemoveUnNumberChars(m_PhoneNumber));
                    GlobalConfigInstance.MsgItemViewModel.RemoveMessageItem(item);
                }
            }
            else
            {
                if (MessageBox.Show(LanguagePackage.Language.INFO_TIP_MSG_CLEANMSG,
                    LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                {
                    return;
                }
                // Same pairing as above, applied to the whole thread: stored messages for the
                // digits-only number, then all displayed items.
                GlobalConfigInstance.SendMsgViewModel.DeleteAllMessage(RegexFormat.RemoveUnNumberChars(m_PhoneNumber));
                GlobalConfigInstance.MsgItemViewModel.RemoveAllMessageItem();
            }
        }

        /// <summary>
        /// Loading is queued on the Dispatcher. When LoadMoreItems reports false, the More item is
        /// removed so it cannot be tapped again.
        /// </summary>
        private void appBarMore_Click(object sender, System.EventArgs e)
        {
            this.Dispatcher.BeginInvoke(() =>
            {
                if (!lstMessage.LoadMoreItems())
                {
                    ApplicationBar.MenuItems.Remove(m_AppBarMore);
                }
            });
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Forces a garbage collection on every arrival at the page.
            GC.Collect();

            // The MessageId key is checked first, so when both keys are present only MessageId is
            // used. With neither key, the list is left as is but the timer still starts.
            if (NavigationContext.QueryString.ContainsKey("MessageId"))
            {
                // Convert.ToInt32 throws FormatException for a non-numeric id.
                int messageId = Convert.ToInt32(NavigationContext.QueryString["MessageId"]);
                ObservableCollection<MessageContent> msg = GlobalConfigInstance.SendMsgViewModel.GetMessageCollectionById(messageId);

                // The collection is handed to the list before the null check. Only the steps after
                // it depend on msg being non-null.
                lstMessage.AddMessageCollection(msg);
                if (msg != null)
                {
                    // More is removed when LoadMoreItems returns false, or when the thread holds 5
                    // messages or fewer. For example, with 3 messages it is removed even if
                    // LoadMoreItems returns true.
                    if (!lstMessage.LoadMoreItems())
                    {
                        ApplicationBar.MenuItems.Remove(m_AppBarMore);
                    }
                    else if (msg.Count <= 5)
                    {
                        ApplicationBar.MenuItems.Remove(m_AppBarMore);
                    }

                    // Picks the entry whose AutoId equals the requested id. First() throws
                    // InvalidOperationException when no entry matches.
                    MessageContent currentMessage = msg.Where((MessageContent v) => { return v.AutoId == messageId; }).First();
                    if (msg.Count > 0)
                    {
                        txtReceiversName.Text = HelperContacts.GetUserNameByPhone(currentMessage.PhoneNumber, false);
                    }
                    // The thread's phone number comes from the message itself, not from the query
                    // string.
                    m_PhoneNumber = currentMessage.PhoneNumber;

                    // An unsent message has its upload restarted with TRANSFER_TYPE_UPDATE, using
                    // the stored URL and path. The item is paused with false before the task is
                    // created and with true in the completion handler.
                    if (currentMessage.CurrentStatus == MessageStatus.MESSAGE_NOSEND)
                    {
                        lstMessage.PauseMessage(currentMessage.AutoId, false);

                        TransferType type = TransferType.TRANSFER_TYPE_UPDATE;
                        string url = currentMessage.ImageURL;
                        string path = currentMessage.ImagePath;
                        long id = currentMessage.AutoId;

                        // Forwards each progress percentage to the matching list item.
                        ProgressChangedEventHandler ProgressHandler = (sender, ev) =>
                        {
                            lstMessage.SetMessageProgress(currentMessage.AutoId, ev.ProgressPercentage);
                        };
                        // On cancel or error, the handler logs the outcome and shows the item as
                        // NOSEND. Only success updates the stored status through SendMsgViewModel,
                        // so after a failure the stored message keeps its earlier status.
                        RunWorkerCompletedEventHandler CompletedHandler = (sender, ev) =>
                        {
                            HttpTransferTask task = sender as HttpTransferTask;

                            if (ev.Cancelled)
                            {
                                Logger.LoggerToFile(LOGGER_LEVEL.LOGGER_WARN, "{0} tastk Cancle", task.TaskContext.ServerURL);
                                lstMessage.SetMessageStatus(currentMessage.AutoId, MessageStatus.MESSAGE_NOSEND);
                            }
                            else if (ev.Error != null)
                            {
                                Logger.LoggerToFile(LOGGER_LEVEL.eLOGGER_LEVEL_ERROR, "{0} tastk  Error: {1} ", task.TaskContext.ServerURL, ev.Error.Message);
                                lstMessage.SetMessageStatus(currentMessage.AutoId, MessageStatus.MESSAGE_NOSEND);
                            }
                            else
                            {
                                // Success order: displayed status, stored status, report of the
                                // finished image by SendIndex and ImageId, then the receiver
                                // check.
                                lstMessage.SetMessageStatus(currentMessage.AutoId, MessageStatus.MESSAGE_SUCCESS);
                                GlobalConfigInstance.SendMsgViewModel.SetMesssageStatus(currentMessage.AutoId, MessageStatus.MESSAGE_SUCCESS);
                                LongLinkProcedure.ResportSendImageFinished(currentMessage.SendIndex, currentMessage.ImageId);
                                CheckReceiverStatus(currentMessage);
                            }

                            // Runs after every outcome, whether cancelled, failed or successful.
                            lstMessage.PauseMessage(currentMessage.AutoId, true);
                        };

                        HttpTaskPool.CreateHttpTransferTask(type, url, path, id, ProgressHandler, CompletedHandler);
                    }
                }
                m_NavigatedBySend = true;
            }
            else if (NavigationContext.QueryString.ContainsKey("PhoneNumber"))
            {
               // History entry: the phone number comes straight from the query string, and the
               // whole thread for it is loaded.
               string phoneNumber = NavigationContext.QueryString["PhoneNumber"];
               m_PhoneNumber = phoneNumber;
               var msg = GlobalConfigInstance.SendMsgViewModel.GetMessageCollectionByPhoneNumber(phoneNumber);

               lstMessage.AddMessageCollection(msg);
               if (msg != null && msg.Count > 0)
               {
                   // The contact name is filled only when the thread has messages.
                   txtReceiversName.Text = HelperContacts.GetUserNameByPhone(phoneNumber,false);
               }
               if (!lstMessage.LoadMoreItems())
               {
                   ApplicationBar.MenuItems.Remove(m_AppBarMore);
               }
               else if (msg.Count <= 5)
               {
                   ApplicationBar.MenuItems.Remove(m_AppBarMore);
               }

               m_NavigatedBySend = false;
            }

            // Restarted on every arrival, because OnNavigatedFrom stops it.
            m_CounterTimer.Start();
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            // The timer is stopped while the page is not shown; OnNavigatedTo starts it again.
            m_CounterTimer.Stop();
        }

        /// <summary>
        /// Builds a PreSendImageProtocol request from the message's phone number, text, image path
        /// and send index, plus a callback, and starts it with ProtocolRun. On an exception, the
        /// callback only navigates group senders to the history page. Otherwise it looks for
        /// receivers with USER_NOT_REGISTER and offers to text them, then navigates group senders
        /// to the history page as well.
        /// </summary>
        private void  CheckReceiverStatus(MessageContent currentMsg)
        {
            PreSendImageProtocol protocol = new PreSendImageProtocol(VariableParam.m_CertigierID, 0,
                    currentMsg.PhoneNumber, currentMsg.TextMessage, currentMsg.ImagePath, currentMsg.SendIndex,
                    (PreSendImage_Response respContent, Exception ex, string svrResponse) =>
                    {
                        if (ex != null)
                        {
                            if (currentMsg.IsGroupSender)
                            {
                                NavigationService.Navigate(new Uri("/Views/MessageHistoryPage.xaml", UriKind.Relative));
                            }

                            return;
                        }

                        // The response is used only when it exists, its result code is not -1 and
                        // it carries receiver info.
                        if (respContent != null && respContent._ResualtCode != -1 && respContent.receiverInfo != null)
                        {
                            // This is a deferred LINQ query, so it is evaluated once by Any() and
                            // again by the foreach below.
                            var NeedSendSMS = from item in respContent.receiverInfo where item._registerInfo == REGISTERINFO_CODE.USER_NOT_REGISTER select item;
                            if (NeedSendSMS.Any())
                            {
                                try
                                {
                                    //弹出通知，让用户选择是否启动发送短信
                                    if (MessageBox.Show(LanguagePackage.Language.INFO_TIP_NEEDSENDSMS,
                                       LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                                    {
                                        // Joins the numbers with semicolons and trims the trailing
                                        // one. For example, "111;" + "222;" gives "111;222".
                                        string PhonelNumbers = string.Empty;
                                        foreach (var item in NeedSendSMS)
                                        {
                                            PhonelNumbers += item._phoneNumber + ";";
                                        }
                                        PhonelNumbers = PhonelNumbers.TrimEnd(';');
                                        // If every unregistered entry has an empty number, the
                                        // joined text ";" trims to "" and no SMS composer opens.
                                        if (PhonelNumbers != string.Empty)
                                        {
                                            // The body uses the _messageURL of the first
                                            // receiverInfo entry overall, not necessarily the
                                            // first unregistered one.
                                            Microsoft.Phone.Tasks.SmsComposeTask smsComposeTask
                                            = new Microsoft.Phone.Tasks.SmsComposeTask()
                                            {
                                                To = PhonelNumbers,
                                                Body = respContent.receiverInfo.First()._messageURL
                                            };

                                            smsComposeTask.Show();
                                        }
                                    }
                                }
                                catch (Exception smsEx)
                                {
                                    // Exceptions from the prompt or the SMS task are only logged;
                                    // the group-sender navigation below still runs.
                                    Logger.LoggerToFile(LOGGER_LEVEL.LOGGER_EXCEPTION, smsEx.Message);
                                }
                            }
                        }

                        if (currentMsg.IsGroupSender)
                        {
                            NavigationService.Navigate(new Uri("/Views/MessageHistoryPage.xaml", UriKind.Relative));
                        }
                    });

            protocol.ProtocolRun();
        }

        /// <summary>
        /// Back is always cancelled and replaced by explicit navigation. It goes to MainPage with
        /// Abort=true after a MessageId entry, or to the history page otherwise.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            if (m_NavigatedBySend)
            {
                NavigationService.Navigate(new Uri("/MainPage.xaml?Abort=true", UriKind.Relative));
            }
            else
            {
                NavigationService.Navigate(new Uri("/Views/MessageHistoryPage.xaml", UriKind.Relative));
            }
        }

        /// <summary>
        /// Disabled until the Completed handler re-enables it, so a second chooser cannot be opened
        /// meanwhile.
        /// </summary>
        private void butPhotos_Click(object sender, RoutedEventArgs e)
        {
            butPhotos.IsEnabled = false;

            Microsoft.Phone.Tasks.PhotoChooserTask photoChooserTask = new Microsoft.Phone.Tasks.PhotoChooserTask();
            photoChooserTask.Completed += new EventHandler<PhotoResult>(photoChooserTask_Completed);
            photoChooserTask.Show();
        }

        /// <summary>
        /// Names the saved file after the SHA1 of the chosen photo's bytes: 40 hex characters once
        /// BitConverter's dashes are removed, plus the original extension. Choosing the same photo
        /// again maps to the same path, so the existing file is reused without re-encoding.
        /// </summary>
        private void photoChooserTask_Completed(object sender, Microsoft.Phone.Tasks.PhotoResult e)
        {
            // 选择图片后，隐藏输入和图片选项
            chkNewMessage.IsChecked = false;

            if (e.TaskResult == TaskResult.OK)
            {
                byte[] buffer = new byte[e.ChosenPhoto.Length];
                e.ChosenPhoto.Read(buffer, 0, Convert.ToInt32(e.ChosenPhoto.Length));
                // The stream is rewound after hashing so SetSource decodes from the first byte.
                e.ChosenPhoto.Seek(0, SeekOrigin.Begin);              
                SHA1 sha1 = new SHA1Managed();
                byte[] digest = sha1.ComputeHash(buffer);
                string digestString = BitConverter.ToString(digest).Replace("-", "");
                string filePath = "/SendImage/" + digestString + Path.GetExtension(e.OriginalFileName);
                if (! GlobalConfigInstance.m_IsolatedStorage.FileExists(filePath))
                {
                    using (IsolatedStorageFileStream fs = GlobalConfigInstance.m_IsolatedStorage.CreateFile(filePath))
                    {
                        BitmapImage bitmap = new BitmapImage();
                        // CreateOptions None makes the decode happen in SetSource, so PixelWidth
                        // and PixelHeight are valid for the size check below.
                        bitmap.CreateOptions = BitmapCreateOptions.None;
                        try
                        {
                            bitmap.SetSource(e.ChosenPhoto);
                        }
                        catch
                        {
                            MessageBox.Show(LanguagePackage.Language.CLUB_MSG_LOAD_IMAGE_FAILED);
                            fs.Close();
                            GlobalConfigInstance.m_IsolatedStorage.DeleteFile(filePath);
                            butPhotos.IsEnabled = true;
                            return;
                        }
                        WriteableBitmap wbitmap = null;
                        // 786432 is 1024 × 768 pixels. A 2592 × 1944 photo (5,038,848 pixels) goes
                        // through GetZoomWritableImage, while an 800 × 600 one (480,000 pixels) is
                        // copied unchanged.
                        if (bitmap.PixelWidth * bitmap.PixelHeight > 786432)
                        {
                            wbitmap = HelperImage.GetZoomWritableImage(bitmap, 768,false);
                        }
                        else
                        {
                            wbitmap = new WriteableBitmap(bitmap);
                        }
                        // Written as JPEG at quality 85 with orientation argument 0, at the size
                        // of the possibly scaled bitmap.
                        wbitmap.SaveJpeg(fs, wbitmap.PixelWidth, wbitmap.PixelHeight, 0, 85);
                    }
                }

                // Navigation is queued on the Dispatcher so it runs after this handler returns.
                // SendImagePage receives the stored path and phone number.
                this.Dispatcher.BeginInvoke(() =>
                {
                    NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?FromUri=MessagePage&ImagePath=" + filePath + "&PhoneNumber=" + m_PhoneNumber, UriKind.Relative));
                });
            }

            // Reached for both OK and cancelled results, so the button is usable again either way;
            // only the decode-failure path returns early.
            butPhotos.IsEnabled = true;
        }

        private void butCamara_Click(object sender, RoutedEventArgs e)
        {
            butCamara.IsEnabled = false;

            // Same flow as the photo chooser, except the completion handler also applies the EXIF
            // orientation.
            Microsoft.Phone.Tasks.CameraCaptureTask cct = new Microsoft.Phone.Tasks.CameraCaptureTask();
            cct.Completed += new EventHandler<PhotoResult>(camera_Completed);
            cct.Show();
        }

        private void camera_Completed(object sender, Microsoft.Phone.Tasks.PhotoResult e)
        {
            // 选择图片后，隐藏输入和图片选项
            chkNewMessage.IsChecked = false;

            if (e.TaskResult == TaskResult.OK)
            {
                byte[] buffer = new byte[e.ChosenPhoto.Length];
                e.ChosenPhoto.Read(buffer, 0, Convert.ToInt32(e.ChosenPhoto.Length));
                e.ChosenPhoto.Seek(0, SeekOrigin.Begin);
                SHA1 sha1 = new SHA1Managed();
                byte[] digest = sha1.ComputeHash(buffer);
                string digestString = BitConverter.ToString(digest).Replace("-","");
                string filePath = "/SendImage/" + digestString + Path.GetExtension(e.OriginalFileName);

                if (!GlobalConfigInstance.m_IsolatedStorage.FileExists(filePath))
                {
                    using (IsolatedStorageFileStream fs = GlobalConfigInstance.m_IsolatedStorage.CreateFile(filePath))
                    {
                        // ExifReader reads from the photo stream, so the Seek that follows puts
                        // the position back to the start before decoding.
                        JpegInfo jinfo = ExifReader.ReadJpeg(e.ChosenPhoto, e.OriginalFileName);
                        e.ChosenPhoto.Seek(0, SeekOrigin.Begin);
                        BitmapImage bitmap = new BitmapImage();
                        bitmap.CreateOptions = BitmapCreateOptions.None;
                        try
                        {
                            bitmap.SetSource(e.ChosenPhoto);
                        }
                        catch
                        {
                            MessageBox.Show(LanguagePackage.Language.CLUB_MSG_LOAD_IMAGE_FAILED);
                            fs.Close();
                            GlobalConfigInstance.m_IsolatedStorage.DeleteFile(filePath);
                            butCamara.IsEnabled = true;
                            return;
                        }
                        WriteableBitmap wbitmap = null;
                        if (bitmap.PixelWidth * bitmap.PixelHeight > 786432)
                        {
                            wbitmap = HelperImage.GetZoomWritableImage(bitmap, 768,false);
                        }
                        else
                        {
                            wbitmap = new WriteableBitmap(bitmap);
                        }
                        // Applied after scaling, so the rotation works on the smaller bitmap.
                        // BottomRight turns 180 degrees, RightTop 90 and LeftBottom 270; every
                        // other orientation is saved as is.
                        switch (jinfo.Orientation)
                        {
                            case ExifOrientation.TopLeft:
                                break;
                            case ExifOrientation.TopRight:
                                break;
                            case ExifOrientation.BottomRight:
                                wbitmap = HelperImage.GetRotatedWriteableBitmap(wbitmap, HelperImage.ROTATE_ANGLE.ROTATE_180_DEGREE);
                                break;
                            case ExifOrientation.BottomLeft:
                                break;
                            case ExifOrientation.LeftTop:
                                break;
                            case ExifOrientation.RightTop:
                                wbitmap = HelperImage.GetRotatedWriteableBitmap(wbitmap, HelperImage.ROTATE_ANGLE.ROTATE_90_DEGREE);
                                break;
                            case ExifOrientation.RightBottom:
                                break;
                            case ExifOrientation.LeftBottom:
                                wbitmap = HelperImage.GetRotatedWriteableBitmap(wbitmap, HelperImage.ROTATE_ANGLE.ROTATE_270_DEGREE);
                                break;
                            default:
                                break;
                        }
                        wbitmap.SaveJpeg(fs, wbitmap.PixelWidth, wbitmap.PixelHeight, 0, 85);
                    }
                }

                this.Dispatcher.BeginInvoke(() =>
                {
                    NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?FromUri=MessagePage&ImagePath=" + filePath + "&PhoneNumber=" + m_PhoneNumber, UriKind.Relative));
                });
            }

            butCamara.IsEnabled = true;
        }

        /// <summary>
        /// Hides the new-message options and opens FacesPage with the thread's phone number.
        /// </summary>
        private void butFaces_Click(object sender, RoutedEventArgs e)
        {
            chkNewMessage.IsChecked = false;

            NavigationService.Navigate(new Uri("/Views/FacesPage.xaml?FromUri=MessagePage&PhoneNumber=" + m_PhoneNumber, UriKind.Relative));
        }

    }
}
