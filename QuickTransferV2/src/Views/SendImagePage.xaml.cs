/*
 * Lets the user send one picture, loaded from isolated storage by the ImagePath query value,
 * either to a club or to at most 20 phone-number receivers, with a message of up to 70 characters.
 * OnNavigatedTo picks the mode: club mode hides the phone-number grid, and SendImage later reads
 * that grid's visibility to choose between ClubUploadPicProtocol and PreSendImageProtocol.
 * Receivers come from typed numbers, the contact picker and the PhoneNumber query value, and all
 * of them go into m_ReceiversContact, which backs lstPhoneNumber. Sending starts from the Send
 * button, or from a fast upward flick that plays imageStoryboard first. The protocol callbacks
 * then restore the controls or navigate to the next page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Media.Animation;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Misc;
using QuickTransferLibV2.Logs;
using QuickTransferLibV2.Protocol;
using QuickTransferLibV2.Database;

namespace QuickTransferV2
{
    public partial class SendImagePage : PhoneApplicationPage
    {
        /// <summary>
        /// When set, the pre-send callback ignores the response and only restores the Send button
        /// and the progress overlay.
        /// </summary>
        private bool m_bCancelProtocol = false;
        /// <summary>
        /// Stays 0 outside club mode; in club mode, CheckSendImage treats a positive id as enough
        /// to send.
        /// </summary>
        private long m_clubId = 0; 
        /// <summary>
        /// Bound to lstPhoneNumber in phone mode; each add or remove passes the list control along
        /// with the number.
        /// </summary>
        private ReceiverContactCollection m_ReceiversContact = new ReceiverContactCollection();

        /// <summary>
        /// Picture id from the PID query value, 0 when that value is absent; it is passed to
        /// PreSendImageProtocol.
        /// </summary>
        private long m_PictureId = 0; 
        /// <summary>
        /// Path from the ImagePath query value; both protocols upload this file under its file
        /// name.
        /// </summary>
        private string m_ImagePath = string.Empty;

        /// <summary>
        /// While true, CheckSendImage refuses, so a flick cannot send during typing.
        /// </summary>
        private bool m_IsInputing = false; //是否输入额外手机号码的时候，拍完照返回需要
        /// <summary>
        /// Kept after the picker opens, so OnFlick and OnBackKeyPress can check whether it is still
        /// showing.
        /// </summary>
        private SelectContacts m_SelectContacts;
        public SendImagePage()
        {
            InitializeComponent();

            // Bitwise test of the user's guide flags: a zero result means SendGuieItem is not
            // recorded yet, so it is saved once, and later visits find the bit set and skip the
            // write.
            if ((GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.GuidSprits & GuidSpritsStatus.SendGuieItem) <= 0)
            {
                GlobalConfigInstance.LogonUserInfo.SetUserGuidSprits(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName, GuidSpritsStatus.SendGuieItem); //保存已经显示过指导界面的状态
            }
        }

        //获取发送图片的条件
        private bool CheckSendImage()
        {
            if (m_IsInputing)
            {
                return false;
            }

            if (butSend.IsEnabled == false)
            {
                return false;
            }

            // In club mode no receivers are needed; a positive club id is enough.
            if (gridInputPhoneNumber.Visibility == Visibility.Collapsed && m_clubId > 0)
            {
                return true;
            }

            //如果没有一个有效用户，并且没有输入手机号（等待发送的），则不处理
            if (m_ReceiversContact.ReceiversItems.Count() <= 0 && RegexFormat.IsVaildString(txtInputPhone.Text, 0) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Commits any number still typed, then starts the request; the result arrives in a
        /// protocol callback, not when this method returns.
        /// </summary>
        private void SendImage()
        {
            if (butSend.IsEnabled == false)
            {
                return;
            }

            // A collapsed phone grid means OnNavigatedTo chose club mode, so the picture goes to
            // the club, the receiver checks below are skipped and proClubUploadPicCallback handles
            // the answer.
            if (gridInputPhoneNumber.Visibility == Visibility.Collapsed)
            {
                butSend.IsEnabled = false;
                progressOverlay.Visibility = Visibility.Visible;
                ClubUploadPicProtocol clubUpload = new ClubUploadPicProtocol(VariableParam.m_CertigierID, 
                    m_clubId, txtMessage.Text, Path.GetFileName(m_ImagePath), m_ImagePath,
                    proClubUploadPicCallback);
                clubUpload.ProtocolRun();
                return;
            }

            //如果没有一个有效用户，并且没有输入手机号（等待发送的），则不处理
            if (m_ReceiversContact.ReceiversItems.Count() <= 0 && RegexFormat.IsVaildString(txtInputPhone.Text, 0) == false)
            {
                MessageBox.Show(LanguagePackage.Language.SEND_WND_TIP_INPUTPHONE, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                return;
            }

            // Text left in the phone box is turned into a receiver before sending, so it is not
            // lost.
            if (RegexFormat.IsVaildString(txtInputPhone.Text, 0))
            {
                // At the cap of 20 receivers the typed text is dropped, and the send goes on with
                // the receivers already held.
                if (m_ReceiversContact.ReceiversItems.Count == 20)
                {
                    txtInputPhone.Text = "";
                }
                else if (!RegexFormat.IsPhoneNumber(txtInputPhone.Text))
                {
                    // Text that is not a phone number is added only after the user confirms;
                    // Cancel stops the send, and so does a failed add.
                    if (MessageBox.Show(string.Format(LanguagePackage.Language.SEND_WND_TIP_RECEIVERERROR, txtInputPhone.Text), LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                    {
                        if (m_ReceiversContact.AddReceiver(lstPhoneNumber, txtInputPhone.Text) != AddReceiverResult.RESULT_OK)
                        {
                            return;
                        }

                        txtInputPhone.Text = "";
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                   if(m_ReceiversContact.AddReceiver(lstPhoneNumber, txtInputPhone.Text) != AddReceiverResult.RESULT_OK)
                   {
                       return;
                   }

                   txtInputPhone.Text = "";
                }
            }

            // The fly sound only accompanies the send: if it cannot be created or played, the
            // error is logged and the send continues.
            try
            {
                MediaElement media = new MediaElement();
                media.Source = new Uri(@"/ThemesPackage;component/Themes_Normal/Sound/audio_fly.mp3", UriKind.Relative);
                media.Visibility = Visibility.Collapsed;
                LayoutRoot.Children.Add(media);
                media.Play();
            }
            catch (Exception exp)
            {
                QuickTransferLibV2.Logs.Logger.LoggerToFile(LOGGER_LEVEL.LOGLEVEL_FATAL, exp.Message);
            }

            // The button is disabled and the overlay shown before the request starts, so a second
            // tap or flick cannot start another send while this one runs.
            butSend.IsEnabled = false;
            progressOverlay.Visibility = Visibility.Visible;
            // The same send index goes to the request and to CreateMessageSendCollection, tying
            // the stored message to this send.
            uint sendIndex = GlobalConfigInstance.SendMsgViewModel.GetNextSendIndex();
            PreSendImageProtocol preSendImageProtocol = new PreSendImageProtocol(VariableParam.m_CertigierID,
            m_PictureId, m_ReceiversContact.GetAllReceivers(), txtMessage.Text, Path.GetFileName(m_ImagePath),
            sendIndex, (PreSendImage_Response respContent, Exception ex, string svrResponse) =>
            {
                if (m_bCancelProtocol)
                {
                    progressOverlay.Visibility = Visibility.Collapsed;
                    butSend.IsEnabled = true;
                    return;
                }

                // A transport error shows the network message and re-enables the controls for
                // another try.
                if (ex != null)
                {
                    MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_NET_ERROR, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                    butSend.IsEnabled = true;
                    progressOverlay.Visibility = Visibility.Collapsed;
                    return;
                }

                // A null response or result code -1 falls through to the protocol-fault message at
                // the end.
                if (respContent != null && respContent._ResualtCode != -1)
                {
                    if (respContent._ResualtCode == 1)
                    {
                        MessageBox.Show(LanguagePackage.Language.INFO_TIP_MSG_CERTIGIERERROR, LanguagePackage.Language.MSGBOX_WND_MSGERROR, MessageBoxButton.OK);
                        progressOverlay.Visibility = Visibility.Collapsed;
                        return;
                    }

                    if (respContent.receiverInfo != null)
                    {
                        // The response becomes a stored message, and MessagePage then opens for it
                        // by its AutoId; an exception from that navigation is caught and ignored.
                        MessageContent messageContent = MessageContent.CreateMessageSendCollection(respContent, sendIndex, m_ImagePath, txtMessage.Text);
                        if (messageContent != null)
                        {
                            GlobalConfigInstance.SendMsgViewModel.AddSendMsgContent(messageContent);

                            try
                            {
                                NavigationService.Navigate(new Uri("/Views/MessagePage.xaml?MessageId=" + messageContent.AutoId, UriKind.Relative));
                            }
                            catch(Exception )
                            { }

                            return;
                        }
                    }
                }

                // Reached when the response has no receiver data or no message could be built; the
                // controls are restored so the user can retry.
                Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show(LanguagePackage.Language.ERR_TIPMSG_PROTOCOLFAULT, LanguagePackage.Language.MSGBOX_WND_MSGERROR, MessageBoxButton.OK);
                });

                butSend.IsEnabled = true;
                progressOverlay.Visibility = Visibility.Collapsed;
            });
            preSendImageProtocol.ProtocolRun();
        }

        //自动收寻框自定义规则
        private bool AutoCompleteBoxFilter_InputPhone(string search, object value)
        {
            // A candidate matches when its text contains the search text, ignoring case; when no
            // contacts are loaded the loop body never runs and nothing matches.
            if (value != null)
            {
                foreach (ContactsInfo item in HelperContacts.m_ContactsInfoList)
                {
                    if (value.ToString().ToUpper().IndexOf(search.ToUpper()) >= 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Adds the picked number with its display name only when the chooser returns OK, and
        /// re-enables Add receiver whatever the result.
        /// </summary>
        private void chooser_Completed(object sender, Microsoft.Phone.Tasks.PhoneNumberResult e)
        {
            if (e.TaskResult == Microsoft.Phone.Tasks.TaskResult.OK)
            {
                m_ReceiversContact.AddReceiver(lstPhoneNumber, e.PhoneNumber, e.DisplayName);
            }
            butAddReceiver.IsEnabled = true;
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            GC.Collect();

            //俱乐部模式
            if (NavigationContext.QueryString.ContainsKey("ClubMode") && NavigationContext.QueryString.ContainsKey("ClubId"))
            {
                // The ClubMode value is shown as the club name; long.Parse throws if ClubId is not
                // a number.
                txtClubName.Text = NavigationContext.QueryString["ClubMode"];
                m_clubId = long.Parse(NavigationContext.QueryString["ClubId"]);
                // This hidden grid is what marks club mode for CheckSendImage and SendImage.
                gridInputPhoneNumber.Visibility = Visibility.Collapsed;
                txtMessage.Hint = LanguagePackage.Language.SEND_WND_TIP_CLUB_MESSAGE;
            }
            else
            {
                if (NavigationContext.QueryString.ContainsKey("PID"))
                {
                    m_PictureId = long.Parse(NavigationContext.QueryString["PID"]);
                }
                gridInputPhoneNumber.Visibility = Visibility.Visible;
                lstPhoneNumber.ItemsSource = m_ReceiversContact.ReceiversItems;

                // Suggestions come from HelperContacts.m_ContactsInfoList, narrowed by
                // AutoCompleteBoxFilter_InputPhone.
                this.txtInputPhone.MinimumPopulateDelay = 10;
                this.txtInputPhone.ItemsSource = HelperContacts.m_ContactsInfoList;
                this.txtInputPhone.ItemFilter += AutoCompleteBoxFilter_InputPhone;
            }
            

            if (NavigationContext.QueryString.ContainsKey("ImagePath"))
            {
                m_ImagePath = NavigationContext.QueryString["ImagePath"];
                // If the file is missing the image stays empty; if it cannot be decoded, the user
                // is told, the file is deleted and the page goes back.
                if (GlobalConfigInstance.m_IsolatedStorage.FileExists(m_ImagePath))
                {
                    using (Stream stream = GlobalConfigInstance.m_IsolatedStorage.OpenFile(m_ImagePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                    {
                        System.Windows.Media.Imaging.BitmapImage bitmap = new System.Windows.Media.Imaging.BitmapImage();
                        try
                        {
                            bitmap.SetSource(stream);
                        }
                        catch
                        {
                            MessageBox.Show(LanguagePackage.Language.CLUB_MSG_LOAD_IMAGE_FAILED);
                            stream.Close();
                            GlobalConfigInstance.m_IsolatedStorage.DeleteFile(m_ImagePath);

                            if (NavigationService.CanGoBack)
                            {
                                NavigationService.GoBack();
                            }
                            
                            return;
                        }
                        // Shown scaled to a fixed width of 480.
                        imgSendImage.Source = HelperImage.GetFixWidthZoomImage(bitmap, 480, false);
                    }
                }
            }
            if (NavigationContext.QueryString.ContainsKey("PhoneNumber"))
            {
                string InputPhone = NavigationContext.QueryString["PhoneNumber"];
                // Only a single number is accepted, so a value containing a comma is ignored; the
                // placeholder label is hidden once the number is added.
                if (InputPhone.IndexOf(",") == -1)
                {
                    if(m_ReceiversContact.AddReceiver(lstPhoneNumber, InputPhone, HelperContacts.GetUserNameByPhone(InputPhone, false)) == AddReceiverResult.RESULT_OK)
                    {
                        labInputPhone.Visibility = Visibility.Collapsed;
                    }
                }
            }
        }

        private void butGoGack_Click(object sender, RoutedEventArgs e)
        {
            if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }
        }

        private void butAddReceiver_Click(object sender, RoutedEventArgs e)
        {
            this.labInputPhone.Visibility = System.Windows.Visibility.Collapsed;
            m_SelectContacts = new SelectContacts();
            // Picked contacts are added in order until 20 receivers are held, and the rest of the
            // selection is dropped.
            m_SelectContacts.OnChooserCompleted += (sender1, value) =>
            {
                if (value != null && value.Any())
                {
                    foreach (var item in value)
                    {
                        if (m_ReceiversContact.ReceiversItems.Count < 20)
                        {
                            m_ReceiversContact.AddReceiver(lstPhoneNumber, item.Mobile, item.FullName);
                        }
                        else
                            return;
                    }
                }
            }; 
            m_SelectContacts.Show();
        }

        private void OnItemClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                // The button's content is the receiver text, which is used as the key for removal.
                m_ReceiversContact.RemoveReceiver(lstPhoneNumber, button.Content.ToString());
                // The placeholder comes back only when no receivers remain and the phone box is
                // empty.
                if (lstPhoneNumber.Items.Count == 0 && txtInputPhone.Text.Length <= 0)
                {
                    labInputPhone.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        private void txtInputPhone_GotFocus(object sender, RoutedEventArgs e)
        {
            labInputPhone.Visibility = System.Windows.Visibility.Collapsed;
            m_IsInputing = true;
        }

        private void txtInputPhone_LostFocus(object sender, RoutedEventArgs e)
        {
            m_IsInputing = false;
        }

        private void txtInputPhone_TextChanged(object sender, RoutedEventArgs e)
        {
            // As soon as the typed text forms a phone number, it becomes a receiver and the box
            // clears, with no Enter needed.
            if (RegexFormat.IsPhoneNumber(txtInputPhone.Text, false))
            {
                m_ReceiversContact.AddReceiver(lstPhoneNumber, txtInputPhone.Text, HelperContacts.GetUserNameByPhone(txtInputPhone.Text, true));
                txtInputPhone.Text = "";
            }
        }

        /// <summary>
        /// A tap anywhere on the receivers area moves focus to the phone box.
        /// </summary>
        private void gridReceivers_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            this.txtInputPhone.Focus();
        }

        private void gridReceivers_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.lstPhoneNumber.Items.Count == 0 && txtInputPhone.Text.Length <= 0)
            {
                labInputPhone.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void gridReceivers_GotFocus(object sender, RoutedEventArgs e)
        {

            if (this.lstPhoneNumber.Items.Count > 0)
            {
                labInputPhone.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void butLogon_Click(object sender, RoutedEventArgs e)
        {
            // Add receiver is disabled only for the synchronous part of SendImage, which returns
            // as soon as the request has started.
            butAddReceiver.IsEnabled = false;
            SendImage();
            butAddReceiver.IsEnabled = true;
        }

        private void butShare_Click(object sender, RoutedEventArgs e)
        {
            // The message is escaped, so an ampersand or question mark in it stays in the message.
            Uri nextUri = new Uri("/Views/WeiboSharingPage.xaml?imgPath=" + m_ImagePath + "&message=" + Uri.EscapeDataString(txtMessage.Text), UriKind.Relative);
            NavigationService.Navigate(nextUri);

        }

        //滑动界面
        private void OnFlick(object sender, FlickGestureEventArgs e)
        {
            if (m_SelectContacts != null && m_SelectContacts.IsOpen)
            {
                return;
            }

            // A vertical velocity of -1000 or less, a fast upward flick, starts the fly-away
            // animation, and trexStoryboard_Completed does the sending. An animation already
            // running is not restarted.
            if (CheckSendImage() && e.VerticalVelocity <= -1000)
            {
                if (imageStoryboard.GetCurrentState() != ClockState.Stopped)
                {
                    return;
                }
                imageStoryboard.Begin();
            }
        }

        private void trexStoryboard_Completed(object sender, EventArgs e)
        {
            butAddReceiver.IsEnabled = false;
            SendImage();
            butAddReceiver.IsEnabled = true;

            // Rewinding and stopping puts the storyboard back in the Stopped state that OnFlick
            // needs before the next flick.
            imageStoryboard.Seek(new TimeSpan(0));
            imageStoryboard.Stop();
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            base.OnBackKeyPress(e);

            // The back key first closes the guide overlay and then the contact picker, cancelling
            // navigation in both cases; otherwise the page goes back as usual.
            if (guidOverlay.Visibility == System.Windows.Visibility.Visible)
            {
                guidStoryboard.Stop();
                guidOverlay.Visibility = System.Windows.Visibility.Collapsed;
                e.Cancel = true;
                return;
            }

            if (m_SelectContacts != null && m_SelectContacts.IsOpen)
            {
                m_SelectContacts.Hide();
                e.Cancel = true;
                return;
            }
        }

        private void proClubUploadPicCallback(ClubUploadPic_Response respContent, Exception ex, string svrResponse)
        {
            // Success needs no exception, result code 0 and the message "ok"; a refusal shows the
            // picture on UnPassVerifyPage, a failure goes back before the box is shown.
            if (ex == null && respContent != null && respContent._ResualtCode == 0 && respContent._message == "ok")
            {
                NavigationService.GoBack();
                MessageBox.Show(LanguagePackage.Language.SEND_WND_UPLOAD_SUCCESS);
            }
            else if (ex == null && respContent != null)
            {
                // Send and the overlay are restored here because the page stays underneath
                // UnPassVerifyPage and can be returned to.
                butSend.IsEnabled = true;
                progressOverlay.Visibility = Visibility.Collapsed;
                NavigationService.Navigate(new Uri("/UnPassVerifyPage.xaml?Url=/ThemesPackage;component/Themes_Normal/Images/ImgNoImage.png&Description=" + LanguagePackage.Language.SEND_WND_UPLOAD_FAILED, UriKind.Relative));
            }
            else
            {
                NavigationService.GoBack();
                MessageBox.Show(LanguagePackage.Language.SEND_WND_UPLOAD_FAILED);
            }
        }

        /// <summary>
        /// A tap on the guide overlay dismisses it the same way the back key does.
        /// </summary>
        private void guidOverlay_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (guidOverlay.Visibility == System.Windows.Visibility.Visible)
            {
                guidStoryboard.Stop();
                guidOverlay.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void txtMessage_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Caps the message at 70 characters; setting the cut text raises this handler again,
            // and that second call passes the length check.
            if (txtMessage.Text.Length > 70)
            {
                txtMessage.Text = txtMessage.Text.Substring(0, 70);
            }

            // Keeps the caret at the end and scrolls down by the text box's height, so the last
            // line stays in view.
            txtMessage.SelectionStart = txtMessage.Text.Length;
            scrollText.ScrollToVerticalOffset(txtMessage.ActualHeight);
        }

        /// <summary>
        /// 限制输入格式必须为数字
        /// </summary>
        private void txtInputPhone_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter, or a key reported as Key.Unknown, commits the typed number.
            if (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Unknown)
            {
                e.Handled = true;

                //移除掉任何非数字的字符
                string strPhoneNumber = RegexFormat.RemoveUnNumberChars(txtInputPhone.Text);
                // Validity is judged on the text after RemoveUnNumberChars, accepting either a
                // phone number or a Chinese telephone number.
                if (RegexFormat.IsPhoneNumber(strPhoneNumber) || RegexFormat.IsChineseTelephone(strPhoneNumber))
                {
                    //检查手机号码格式
                    string strInputPhoneInfo = txtInputPhone.Text;
                    // A leading '+' becomes "00" before the stripping that follows, so the
                    // international prefix is kept as digits.
                    if (strInputPhoneInfo.StartsWith("+"))
                    {
                        strInputPhoneInfo = strInputPhoneInfo.Replace("+", "00");
                    }
                    strInputPhoneInfo = RegexFormat.RemoveUnNumberChars(strInputPhoneInfo);

                    m_ReceiversContact.AddReceiver(lstPhoneNumber, strInputPhoneInfo, HelperContacts.GetUserNameByPhone(strInputPhoneInfo, true));
                    txtInputPhone.Text = "";
                }
            }
        }
    }
}
