/*
 * Drives the settings page for the logged-on user: it shows a head icon and nickname, lets the
 * user edit the nickname and replace the icon with a library photo or a camera shot, and offers
 * logout and links to other pages. The constructor fills the page from locally stored user data,
 * and OnNavigatedTo either takes a freshly cut icon from the SetHeadIcon query string or asks the
 * server for user info through GetUserInfoProtocol. Server and task callbacks post their UI work
 * through the Dispatcher. Picked or captured photos are re-encoded as JPEG under a SHA-1-based
 * name in isolated storage and handed to CutImagePage, whose result comes back through
 * SetHeadIcon. Nickname changes are recorded through SetUserAddInfo when leaving the page and when
 * the edit button is pressed.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using ExifLib;
using LanguagePackage;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Internet;
using QuickTransferLibV2.Logs;
using QuickTransferLibV2.Misc;
using QuickTransferLibV2.Protocol;
using QuickTransferLibV2.Procedure;
using System.Threading;
using System.ComponentModel;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;

namespace QuickTransferV2
{
    public partial class SettingPage : PhoneApplicationPage
    {
        /// <summary>
        /// Builds the page from local state only; no server call is made here, that happens in
        /// OnNavigatedTo.
        /// </summary>
        public SettingPage()
        {
            InitializeComponent();

            // The photo/camera picker starts hidden and is toggled by tapping the head image.
            staticControl.Visibility = System.Windows.Visibility.Collapsed;

            // A user counts as logged on only when CurrentUserInfo exists and its LogonStatus is
            // true; a null CurrentUserInfo is treated as logged out.
            bool bLogon = false;
            if (GlobalConfigInstance.LogonUserInfo.CurrentUserInfo != null)
            {
                if (GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.LogonStatus == true)
                {
                    bLogon = true;
                }
            }
            // Logged out: every user-specific control is hidden and the method returns before any
            // CurrentUserInfo field is read, so the icon code below can assume CurrentUserInfo is
            // not null.
            if (bLogon == false)
            {
                imgUserHead.Visibility = System.Windows.Visibility.Collapsed;
                txtUserName.Visibility = System.Windows.Visibility.Collapsed;
                butEdit.Visibility = System.Windows.Visibility.Collapsed;
                butWeiboAccount.Visibility = System.Windows.Visibility.Collapsed;
                butFeedback.Visibility = System.Windows.Visibility.Collapsed;
                butLogout.Visibility = System.Windows.Visibility.Collapsed;
                butPushNotify.Visibility = System.Windows.Visibility.Collapsed;
                return;
            }

            // Icon priority is the custom icon in isolated storage, then the contact picture for
            // the user name, then the theme's default head icon. Each image goes through
            // GetFixWidthZoomImage with 110 and false before display.
            if (RegexFormat.IsVaildImagePath(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.CustomIcon))
            {
                using (System.IO.Stream istream = GlobalConfigInstance.m_IsolatedStorage.OpenFile(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.CustomIcon, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    BitmapImage bmp = new BitmapImage();
                    bmp.SetSource(istream);

                    imgUserHead.Source = HelperImage.GetFixWidthZoomImage(bmp, 110, false);
                }
            }
            else
            {
                BitmapImage bmp = HelperContacts.GetContactHeadIcon(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName);
                if (bmp != null)
                {
                    imgUserHead.Source = HelperImage.GetFixWidthZoomImage(bmp, 110, false);
                }
                else
                {
                    // Last fallback, used only when there is neither a custom icon nor a contact
                    // picture.
                    ThemesPackage.ThemeResources localResources = new ThemesPackage.ThemeResources();
                    imgUserHead.Source = localResources.BmpImageResources.ImgHeadIcon;
                }
            }
        }

        /// <summary>
        /// Handles the GetUserInfoProtocol reply, which may arrive off the UI thread, so every
        /// branch posts its UI work through Dispatcher.BeginInvoke. There are three outcomes: an
        /// exception gives the network error box, a response with result code 0 updates nickname
        /// and icon, and anything else, including a null response, gives the protocol fault box.
        /// </summary>
        void proGetAccountRespCallback(GetUserInfo_Response respContent, Exception ex, string svrResponse)
        {
            if (null != ex)
            {
                base.Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_NET_ERROR, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                });

                return;
            }

            // Nickname priority inside the success branch is the server nickname (also recorded
            // through SetUserAddInfo), then the locally stored NikeName, then the name found in
            // the contacts for the user's number.
            if (null != respContent && 0 == respContent._ResualtCode)
            {
                base.Dispatcher.BeginInvoke(() =>
                {
                    //昵称
                    if (RegexFormat.IsVaildString(respContent._nikename, 0))
                    {
                        txtUserName.Text = respContent._nikename;

                        //通知服务器，保存改动
                        GlobalConfigInstance.LogonUserInfo.SetUserAddInfo(
                            HelperPhoneNumber.FormatPhoneNumber(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName),
                            respContent._nikename,
                            null);
                    }
                    else if( RegexFormat.IsVaildString( GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.NikeName, 0 ) )
                    {
                        //本地配置文件里记录昵称
                        txtUserName.Text = GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.NikeName;
                    }
                    else
                    {
                        //若通信录里有用户名，则以通信录中的为准，保存至本地
                        string personName = HelperContacts.GetUserNameByPhone(HelperPhoneNumber.FormatPhoneNumber(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName), true);

                        // Only the digits of the contact name are compared. If they, minus the
                        // location prefix, equal the user's own number, the contact had no real
                        // name and the text box is left unchanged.
                        if (HelperPhoneNumber.RemoveLocationNumber(RegexFormat.RemoveUnNumberChars( personName )) !=GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName)
                        {
                            // A contact name that has real text, e.g. "Alice" with digits stripped
                            // to an empty string, differs from the user name, so it is shown here
                            // but only for display.
                            txtUserName.Text = personName;

                            //此处不可调用SetAccount，将昵称上传至服务器
                        }
                    }

                    #region 用户头像下载服务

                    //如果接收的结果有头像则下载
                    if (RegexFormat.IsVaildString(respContent._headIcon, 0))
                    {
                        //本地有相关文件
                        string headIconPath = "/HeadIcon/" + Path.GetFileName(respContent._headIcon);
                        // If the server's icon is already in local storage it is shown at once and
                        // the return skips both the download and the fallback icon code at the end
                        // of this lambda. Example: a _headIcon of "icons/u/123.jpg" maps to
                        // "/HeadIcon/123.jpg".
                        if (RegexFormat.IsVaildImagePath( headIconPath ))
                        {
                            using (System.IO.Stream istream = GlobalConfigInstance.m_IsolatedStorage.OpenFile(headIconPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                            {
                                BitmapImage bmp = new BitmapImage();                           
                                bmp.SetSource(istream);

                                imgUserHead.Source = HelperImage.GetFixWidthZoomImage(bmp, 110, false);
                            }

                            return;
                        }

                        // The download is registered with HttpTaskPool using the user's AutoId as
                        // the task id and the same "/HeadIcon/" path that the check above looked
                        // for, so the next visit finds the file locally.
                        TransferType type = TransferType.TRANSFER_TYPE_DOWN;

                        string reqUri = respContent._headIcon;
                        string localPath = "/HeadIcon/" + Path.GetFileName(respContent._headIcon);
                        long lTaskId = GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.AutoId;

                        #region 后台，下载并刷新界面

                        // Runs when the background download finishes. The path is rebuilt from the
                        // response so it matches localPath, the location the download was asked to
                        // save to.
                        RunWorkerCompletedEventHandler workerCompleteCallback = (sender, e) =>
                        {
                            string savedIconPath = "/HeadIcon/" + Path.GetFileName(respContent._headIcon);

                            // Cancelled and failed downloads are only logged; the displayed icon
                            // and the stored icon path stay as they were.
                            if (e.Cancelled)
                            {
                                Logger.LoggerToFile(LOGGER_LEVEL.DEBUG, "{0} tastk Cancle", respContent._headIcon);
                            }
                            else if (null != e.Error)
                            {
                                Logger.LoggerToFile(LOGGER_LEVEL.eLOGGER_LEVEL_ERROR, "{0} tastk  Error: {1} ", respContent._headIcon, e.Error.Message);
                            }
                            else
                            {
                                //本地有相关文件
                                if (RegexFormat.IsVaildImagePath(savedIconPath))
                                {
                                    // After a successful download the new file is shown; if it
                                    // cannot be opened by path, the custom icon is used instead,
                                    // when one exists.
                                    using (System.IO.Stream istream = GlobalConfigInstance.m_IsolatedStorage.OpenFile(savedIconPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                                    {
                                        BitmapImage bmp = new BitmapImage();                                       
                                        bmp.SetSource(istream);

                                        imgUserHead.Source = HelperImage.GetFixWidthZoomImage(bmp, 110, false);
                                    }
                                }
                                else
                                {
                                    //自定义头像
                                    if (RegexFormat.IsVaildImagePath(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.CustomIcon))
                                    {
                                        using (System.IO.Stream istream = GlobalConfigInstance.m_IsolatedStorage.OpenFile(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.CustomIcon, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                                        {
                                            BitmapImage bmp = new BitmapImage();
                                            bmp.SetSource(istream);

                                            imgUserHead.Source = HelperImage.GetFixWidthZoomImage(bmp, 110, false);
                                        }
                                    }
                                }

                                // The downloaded path is recorded as the user's icon whenever the
                                // download finished without cancel or error, even when the display
                                // fell back to the custom icon.
                                GlobalConfigInstance.LogonUserInfo.SetUserAddInfo(HelperPhoneNumber.FormatPhoneNumber(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName), null, savedIconPath);
                            }

                            Logger.LoggerToFile(LOGGER_LEVEL.DEBUG, "{0} tastk.............Complete OK", respContent._headIcon);
                        };

                        // Starts the background transfer; the null argument leaves that option
                        // unset, and completion is reported only through workerCompleteCallback.
                        HttpTaskPool.CreateHttpTransferTask( type,
                                                             reqUri,
                                                             localPath,
                                                             lTaskId,
                                                             null,
                                                             workerCompleteCallback
                                                             );

                        #endregion

                        // Returning here keeps the fallback icon below from overwriting whatever
                        // the download completion will set.
                        return;
                    }

                    #endregion

                    // Reached only when the server sent no head icon path: custom icon first, then
                    // the contact picture. Unlike the constructor, no theme default is applied, so
                    // a previously shown image stays in place.
                    if (RegexFormat.IsVaildImagePath(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.CustomIcon))
                    {
                        using (System.IO.Stream istream = GlobalConfigInstance.m_IsolatedStorage.OpenFile(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.CustomIcon, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                        {
                            BitmapImage bmp = new BitmapImage();                           
                            bmp.SetSource(istream);

                            imgUserHead.Source = HelperImage.GetFixWidthZoomImage(bmp, 110, false);
                        }
                    }
                    else
                    {
                        BitmapImage bmp = HelperContacts.GetContactHeadIcon(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName);
                        if (bmp != null)
                        {
                            imgUserHead.Source = HelperImage.GetFixWidthZoomImage(bmp, 110, false);
                        }
                    }
                });
            }
            else
            {
                // Covers a non-zero result code or a null response without an exception.
                base.Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show(LanguagePackage.Language.ERR_TIPMSG_PROTOCOLFAULT, LanguagePackage.Language.MSGBOX_WND_MSGERROR, MessageBoxButton.OK);
                });
            }
        }

        /// <summary>
        /// Logout happens only after the user confirms with OK in the OK/Cancel box; Cancel leaves
        /// the session untouched.
        /// </summary>
        private void butLogout_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (MessageBox.Show(LanguagePackage.Language.INFO_TIP_MSG_EXITLOGON, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                LogonProcedure.LogOut();
            }
        }

        /// <summary>
        /// These five handlers each navigate to a fixed relative page URI with no query string.
        /// </summary>
        private void butWeiboAccount_Click(object sender, RoutedEventArgs e) { NavigationService.Navigate(new Uri("/ShareWeiboPage.xaml", UriKind.Relative)); }
        private void butPushNotify_Click(object sender, RoutedEventArgs e) { NavigationService.Navigate(new Uri("/PushNotifyPage.xaml", UriKind.Relative)); }
        private void butFeedback_Click(object sender, RoutedEventArgs e) { NavigationService.Navigate(new Uri("/FeedbackPage.xaml", UriKind.Relative)); }
        private void butPrivacy_Click(object sender, RoutedEventArgs e) { NavigationService.Navigate(new Uri("/PrivacyPage.xaml", UriKind.Relative)); }
        private void butAbout_Click(object sender, RoutedEventArgs e) { NavigationService.Navigate(new Uri("/AboutPage.xaml", UriKind.Relative)); }

        /// <summary>
        /// When leaving the page, a non-empty nickname that differs from the stored NikeName is
        /// recorded through SetUserAddInfo with null in the icon argument. This runs on every
        /// navigation away, including the one triggered by the back key override.
        /// </summary>
        protected override void OnNavigatingFrom(System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);
            if (RegexFormat.IsVaildString(txtUserName.Text, 0) &&
                    GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.NikeName != txtUserName.Text)
            {

                //通知服务器，保存改动
                GlobalConfigInstance.LogonUserInfo.SetUserAddInfo(
                    HelperPhoneNumber.FormatPhoneNumber(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName),
                    txtUserName.Text,
                    null);

                
            }
        }

        /// <summary>
        /// Two entry paths. Returning from CutImagePage carries SetHeadIcon and updates the icon
        /// locally without any server call. Any other arrival by a logged-on user fetches user info
        /// from the server, whose reply lands in proGetAccountRespCallback.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            GC.Collect();

            // When SetHeadIcon is present the server fetch is skipped, so a just-chosen icon is
            // not replaced by the server's older one.
            if (NavigationContext.QueryString.ContainsKey("SetHeadIcon")) //传入头像图像，更新界面
            {
                string HeadIcon = NavigationContext.QueryString["SetHeadIcon"];
                if (RegexFormat.IsVaildImagePath(HeadIcon))
                {
                    using (System.IO.Stream istream = GlobalConfigInstance.m_IsolatedStorage.OpenFile(HeadIcon, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                    {
                        BitmapImage bmp = new BitmapImage();                 
                        bmp.SetSource(istream);

                        imgUserHead.Source = HelperImage.GetFixWidthZoomImage(bmp, 110, false);
                    }

                    // The new icon path is recorded only when the path passed the image check and
                    // the file was loaded.
                    GlobalConfigInstance.LogonUserInfo.SetUserAddInfo(HelperPhoneNumber.FormatPhoneNumber(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName), null, HeadIcon);
                }

                //昵称,显示，不影响服务器保存的名称
                if (null != GlobalConfigInstance.LogonUserInfo.CurrentUserInfo &&
                    !string.IsNullOrEmpty(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.NikeName))
                {
                    // Restores the stored nickname into the text box, since the box may have been
                    // left with other text when the picker pages were opened.
                    txtUserName.Text = GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.NikeName;                
                }                
            }
            else if (null != GlobalConfigInstance.LogonUserInfo.CurrentUserInfo &&
                GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.LogonStatus) //初次启动，需要网络更新头像
            {
                //从服务器上读取
                GetUserInfoProtocol proGetAccountProtocol = new GetUserInfoProtocol( VariableParam.m_CertigierID, proGetAccountRespCallback);
                // The call returns without waiting; the result is applied later by
                // proGetAccountRespCallback.
                proGetAccountProtocol.ProtocolRun();
            }

            // Any exception while filling the phone number label is caught and ignored, so the
            // label simply stays unchanged.
            try
            {
                if (null != GlobalConfigInstance.LogonUserInfo.CurrentUserInfo &&
                    GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.LogonStatus)
                {
                    labPhoneNumber.Text = GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName;
                
                }
            }
            catch( System.Exception )
            {
            
            
            }
        }

        #region 头像自定义设置

        /// <summary>
        /// 头像选择设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgUserHead_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Each tap on the head image flips the picker between shown and hidden.
            if (staticControl.Visibility == System.Windows.Visibility.Collapsed)
            {
                staticControl.Visibility = System.Windows.Visibility.Visible;
                return;
            }

            staticControl.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// The button stays disabled until photoChooserTask_Completed runs, which keeps a second
        /// tap from opening the chooser again while the first is open.
        /// </summary>
        private void butPhotos_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            butPhotos.IsEnabled = false;

            staticControl.Visibility = System.Windows.Visibility.Collapsed;

            PhotoChooserTask photoChooserTask = new PhotoChooserTask();
            photoChooserTask.Completed += new EventHandler<PhotoResult>(photoChooserTask_Completed);
            photoChooserTask.Show();
        }

        /// <summary>
        /// 选取IMAGE下的照片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void photoChooserTask_Completed(object sender, PhotoResult e)
        {
            if (e.TaskResult == TaskResult.OK)
            {
                // The whole photo is read into memory to hash it, then the stream is rewound so
                // SetSource below decodes from the first byte.
                byte[] imageContent = new byte[e.ChosenPhoto.Length];
                e.ChosenPhoto.Read(imageContent, 0, Convert.ToInt32(e.ChosenPhoto.Length));
                e.ChosenPhoto.Seek(0, SeekOrigin.Begin);

                SHA1 sha1 = new SHA1Managed();
                byte[] sha1Digest = sha1.ComputeHash(imageContent);

                // BitConverter.ToString gives hyphen-separated hex pairs ("AB-CD-..."), and
                // removing the hyphens leaves 40 hex characters. The original file extension is
                // added, e.g. "/SendImage/" plus 40 hex characters plus ".jpg". The same picture
                // always maps to the same file.
                string filePath = @"/SendImage/" + BitConverter.ToString(sha1Digest).Replace("-", "") + Path.GetExtension(e.OriginalFileName);

                //若图像文件不存在，新建图像文件，
                if (!GlobalConfigInstance.m_IsolatedStorage.FileExists(filePath))
                {
                    #region 新建文五件

                    using (IsolatedStorageFileStream imageFileStream = GlobalConfigInstance.m_IsolatedStorage.CreateFile(filePath))
                    {
                        #region 保存文件为JPEG

                        BitmapImage bmp = new BitmapImage();
                        // CreateOptions None decodes the image straight away inside SetSource, so
                        // a bad image fails within the try block rather than later.
                        bmp.CreateOptions = BitmapCreateOptions.None;
                        try
                        {
                            bmp.SetSource(e.ChosenPhoto);
                        }
                        catch
                        {
                            MessageBox.Show(LanguagePackage.Language.CLUB_MSG_LOAD_IMAGE_FAILED);
                            // The stream is closed before DeleteFile so that the empty file just
                            // created can be removed; no stray file is left under the hash name.
                            imageFileStream.Close();
                            GlobalConfigInstance.m_IsolatedStorage.DeleteFile(filePath);

                            butPhotos.IsEnabled = true;
                            return;
                        }

                        var writeable = new WriteableBitmap(bmp);
                        // Re-encodes at the bitmap's own pixel size with orientation argument 0
                        // and JPEG quality 85.
                        writeable.SaveJpeg(imageFileStream, writeable.PixelWidth, writeable.PixelHeight, 0, 85);

                        #endregion
                    }

                    #endregion
                }


                // Navigation is queued on the dispatcher instead of being called directly inside
                // the task's Completed handler. CutImagePage receives the storage path in its
                // ImagePath query value.
                base.Dispatcher.BeginInvoke(() =>
                {
                    NavigationService.Navigate(new Uri("/Views/CutImagePage.xaml?ImagePath=" + filePath, UriKind.Relative));
                });


            }

            butPhotos.IsEnabled = true;
        }

        /// <summary>
        /// Mirrors butPhotos_Click for the camera; camera_Completed re-enables the button.
        /// </summary>
        private void butCamara_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            staticControl.Visibility = System.Windows.Visibility.Collapsed;

            butCamara.IsEnabled = false;
            CameraCaptureTask cameraCaptureTask = new CameraCaptureTask();
            cameraCaptureTask.Completed += new EventHandler<PhotoResult>(camera_Completed);
            cameraCaptureTask.Show();

        }

        /// <summary>
        /// Same flow as photoChooserTask_Completed, plus rotation based on the EXIF orientation
        /// read from the captured JPEG.
        /// </summary>
        void camera_Completed(object sender, PhotoResult e)
        {

            if (e.TaskResult == TaskResult.OK)
            {
                byte[] imageContent = new byte[e.ChosenPhoto.Length];
                e.ChosenPhoto.Read(imageContent, 0, Convert.ToInt32(e.ChosenPhoto.Length));
                e.ChosenPhoto.Seek(0, SeekOrigin.Begin);

                SHA1 sha1 = new SHA1Managed();
                byte[] sha1Digest = sha1.ComputeHash(imageContent);


                string filePath = @"/SendImage/" + BitConverter.ToString(sha1Digest).Replace("-", "") + Path.GetExtension(e.OriginalFileName);

                //若图像文件不存在，新建图像文件
                if (!GlobalConfigInstance.m_IsolatedStorage.FileExists(filePath))
                {
                    #region 新建文件

                    using (IsolatedStorageFileStream imageFileStream = GlobalConfigInstance.m_IsolatedStorage.CreateFile(filePath))
                    {
                        #region

                        // ReadJpeg reads from the photo stream, so it is rewound again before the
                        // bitmap decode.
                        ExifLib.JpegInfo info = ExifLib.ExifReader.ReadJpeg(e.ChosenPhoto, e.OriginalFileName);
                        e.ChosenPhoto.Seek(0, SeekOrigin.Begin);

                        var bmp = new BitmapImage();
                        bmp.CreateOptions = BitmapCreateOptions.None;
                        try
                        {
                            bmp.SetSource(e.ChosenPhoto);
                        }
                        catch
                        {
                            MessageBox.Show(LanguagePackage.Language.CLUB_MSG_LOAD_IMAGE_FAILED);
                            imageFileStream.Close();
                            GlobalConfigInstance.m_IsolatedStorage.DeleteFile(filePath);
                            butCamara.IsEnabled = true;
                            return;
                        }

                        var writeable = new WriteableBitmap(bmp);

                        // attempt to rotate image
                        switch (info.Orientation)
                        {
                            case ExifLib.ExifOrientation.TopLeft:
                                // do nothing
                                break;
                            case ExifLib.ExifOrientation.TopRight:
                                writeable = HelperImage.GetRotatedWriteableBitmap(writeable, HelperImage.ROTATE_ANGLE.ROTATE_90_DEGREE);
                                break;
                            case ExifLib.ExifOrientation.BottomRight:
                                writeable = HelperImage.GetRotatedWriteableBitmap(writeable, HelperImage.ROTATE_ANGLE.ROTATE_180_DEGREE);
                                break;
                            case ExifLib.ExifOrientation.BottomLeft:
                                writeable = HelperImage.GetRotatedWriteableBitmap(writeable, HelperImage.ROTATE_ANGLE.ROTATE_270_DEGREE);
                                break;
                            case ExifLib.ExifOrientation.Undefined:
                                break;
                            default:
                                break;
                        }

                        // Width and height are read after the rotation, so a 90 or 270 degree turn
                        // saves with width and height swapped.
                        writeable.SaveJpeg(imageFileStream, writeable.PixelWidth, writeable.PixelHeight, 0, 85);
                        #endregion
                    }

                    #endregion 
                }


                // Same hand-off as for library photos; the cut result returns to this page through
                // SetHeadIcon.
                base.Dispatcher.BeginInvoke(() =>
                {
                    NavigationService.Navigate(new Uri("/Views/CutImagePage.xaml?ImagePath=" + filePath, UriKind.Relative));
                });


            }

            butCamara.IsEnabled = true;
        }

        #endregion

        /// <summary>
        /// The overlay is shown while the nickname box has focus.
        /// </summary>
        private void txtUserName_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            progressOverlay.Visibility = System.Windows.Visibility.Visible;
        }

        private void txtUserName_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // The UI thread is blocked for 100 ms before the overlay is hidden.
            Thread.Sleep(100);
            progressOverlay.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Leaving the head image hides the picker, as does a tap on the content panel.
        /// </summary>
        private void imgUserHead_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            staticControl.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// 返回键，返回到主界面，并清空返回堆栈
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // Cancelling stops the default back navigation; the page instead navigates forward to
            // MainPage with Abort=true.
            e.Cancel = true;
            Uri to = new Uri("/MainPage.xaml?Abort=true", UriKind.Relative);
            NavigationService.Navigate(to);
        }

        /// <summary>
        /// Records the edited nickname through SetUserAddInfo first, then sends it with
        /// SetAccountProtocol, passing 0, the text box value and the current custom icon path. An
        /// exception from either step is only logged at FORCE level.
        /// </summary>
        private void butEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                //通知服务器，保存改动
                GlobalConfigInstance.LogonUserInfo.SetUserAddInfo(
                    HelperPhoneNumber.FormatPhoneNumber(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName),
                    txtUserName.Text,
                    null);

                //修改昵称
                SetAccountProtocol setAccountProtocol = new SetAccountProtocol( VariableParam.m_CertigierID, 0, txtUserName.Text, GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.CustomIcon, proSetAccountRespCallback);
                setAccountProtocol.ProtocolRun();
            }
            catch (Exception ex)
            {
                Logger.LoggerToFile(QuickTransferLibV2.Logs.LOGGER_LEVEL.FORCE, ex.Message);
            }
        }

        /// <summary>
        /// 保存用户的信息
        /// </summary>
        /// <param name="respContent"></param>
        /// <param name="ex"></param>
        /// <param name="svrResponse"></param>
        void proSetAccountRespCallback(SetAccount_Response respContent, Exception ex, string svrResponse)
        {
            // Success needs all four conditions: no exception, a response, result code 0 and a
            // message equal to "ok" (C# == compares string contents). Any other combination shows
            // the failure message.
            if (null == ex &&
                null != respContent &&
                0 == respContent._ResualtCode &&
                "ok" == respContent._message)
            {
                MessageBox.Show(LanguagePackage.Language.SET_WND_EDIT_SUCCESS);
            }
            else
            {
                MessageBox.Show(LanguagePackage.Language.SET_WND_EDIT_FAILED);
            }
        }


        /// <summary>
        /// Caps the nickname at 10 characters. Example: typing an 11th character makes Substring(0,
        /// 10) drop it; setting Text raises TextChanged again with length 10, which does nothing
        /// more. The caret is then moved to the end so it does not jump back to the start.
        /// </summary>
        private void txtUserName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.txtUserName.Text.Length > 10)
            {
                this.txtUserName.Text = this.txtUserName.Text.Substring(0, 10);
            }

            this.txtUserName.SelectionStart = this.txtUserName.Text.Length;
        }

        /// <summary>
        /// A tap anywhere in the content panel closes the picker if it is open and otherwise does
        /// nothing.
        /// </summary>
        private void ContentPanel_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (staticControl.Visibility == System.Windows.Visibility.Visible)
            {
                staticControl.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
    }
}
