/*
 * Shares an image and message passed in the query string to social services: Sina, Tencent and
 * Renren when the locale is Simplified Chinese, Facebook otherwise. A tap on a list item checks
 * that service's bind flag on the current user. When the flag is unset, the service's login flow
 * runs, and its success handler stores the token in the user binding and then calls the share
 * method. Share methods read the stored tokens, allow one upload at a time through m_networking,
 * show progressOverlay, and leave it to an async callback to report the result and go back on
 * success. The back key first closes any in-page login view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Resources;
using Coding4Fun.Phone.Controls;
using Microsoft.Phone.Controls;
using QuickTransferLibV2;
using QuickTransferLibV2.Configs;
using RenrenSDKLibrary;
using TencentWeiboSDK;
using TencentWeiboSDK.Model;
using TencentWeiboSDK.Services;
using TencentWeiboSDK.Services.Util;
using WeiboSdk;
using WeiboSdk.PageViews;
using Facebook;
using System.Windows.Threading;
using LanguagePackage;



namespace QuickTransferV2.Views
{
    public partial class WeiboSharingPage : PhoneApplicationPage
    {
        /// <summary>
        /// Renren client shared from the app object, so login state lives beyond this page.
        /// </summary>
        private RenrenAPI rrapi = App.rrapi;

        /// <summary>
        /// Isolated-storage path of the image to share, filled from the "imgPath" query value.
        /// </summary>
        public string sendImagePath = "";
        /// <summary>
        /// Text sent with the image; gets the default mark appended on navigation when not empty.
        /// </summary>
        public string messageText = "";

        private TService tencentService = new TService();

        private readonly FacebookClient _facebook = new FacebookClient();

        private ObservableCollection<string> m_shareWeiboItems;

        /// <summary>
        /// Set when a Renren, Tencent or Facebook upload starts and cleared in its callback; while
        /// it is set, further share taps for those services do nothing.
        /// </summary>
        private bool m_networking = false;

        // 构造函数
        public WeiboSharingPage()
        {
            InitializeComponent();
            SupportedOrientations = SupportedPageOrientation.PortraitOrLandscape; 

           
            m_shareWeiboItems = new ObservableCollection<string>();
            // Menu order must match the case indexes in MainListBox_Tap: Sina 0, Tencent 1, Renren
            // 2 in Chinese, and Facebook 0 otherwise.
            if (VariableParam.m_LocationLanguage == LanguageLocation.ChineseSimplified)
            {
                m_shareWeiboItems.Add(LanguagePackage.Language.WEIBOSHARE_MENU_SHARE_TO_SINA);
                m_shareWeiboItems.Add(LanguagePackage.Language.WEIBOSHARE_MENU_SHARE_TO_TENCENT);
                m_shareWeiboItems.Add(LanguagePackage.Language.WEIBOSHARE_MENU_SHARE_TO_RENREN);
            }
            else
            {
                m_shareWeiboItems.Add(LanguagePackage.Language.WEIBOSHARE_MENU_SHARE_TO_FACEBOOK);
            }
            MainListBox.ItemsSource = m_shareWeiboItems;

        }

        private void MainListBox_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            ListBox listSender = sender as ListBox;

            // The same language test as the constructor picks which index table applies.
            if (VariableParam.m_LocationLanguage == LanguageLocation.ChineseSimplified)
            {
                switch (listSender.SelectedIndex)
                {
                    // 新浪微博
                    case 0:
                        {
                            if (!SinaWeiboIsAccess())
                            {
                                SinaWeiboLogin();
                            }
                            else
                            {
                                SinaWeiboShare();
                            }
                        }
                        break;
                    // 腾讯微博
                    case 1:
                        {
                            if (!TencentWeiboIsAccess())
                            {
                                TencentWeiboLogin();

                            }
                            else
                            {
                                TencentWeiboShare();
                            }

                        }
                        break;
                    // 人人网
                    case 2:
                        {
                            if (!RenrenIsAccess())
                            {
                                this.RenrenLogin();
                            }
                            else
                            {
                                this.RenrenShare();
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (listSender.SelectedIndex)
                {
                    // Facebook
                    case 0:
                        {
                            if (!FacebookIsAccess())
                            {
                                FacebookLogin();
                            }
                            else
                            {
                                FacebookShare();
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            // Clearing the selection lets the same item be tapped again; otherwise a second tap on
            // it would not change the selection.
            listSender.SelectedIndex = -1;
        }


        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            GC.Collect();
            if (NavigationContext.QueryString.ContainsKey("imgPath"))
            {
                sendImagePath = this.NavigationContext.QueryString["imgPath"];
            }

            if (NavigationContext.QueryString.ContainsKey("message"))
            {
                messageText = this.NavigationContext.QueryString["message"]; 
            }

            // The default mark is added only when a message was passed in; an empty message stays
            // empty.
            if (messageText.Length > 0)
            {
                messageText = messageText + " " + LanguagePackage.Language.WEIBOSHARE_WND_DEFAULT_MARK;
            }
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // A visible Tencent login view or Facebook browser is closed and the navigation
            // cancelled, so back only leaves the login view, not the page.
            if(tencentOAuthControl.Visibility == Visibility.Visible)
            {
                tencentOAuthControl.Visibility = Visibility.Collapsed;
                e.Cancel = true;
        
            }
            else if(FacebookWebBrowser.Visibility == Visibility.Visible)
            {
                FacebookWebBrowser.Visibility = Visibility.Collapsed;
                e.Cancel = true;
            }
            else if(Content is RenrenSDKLibrary.Controls.BrowserControl)
            {
                // While the Renren browser control is the page content, default back handling
                // runs.
                e.Cancel = false;
            }
            else
            {
                // In every other case the page navigates back itself and cancels the default
                // handling.
                NavigationService.GoBack();
                e.Cancel = true;
            }
        }
         #region 新浪微博相关的方法

        private bool SinaWeiboIsAccess()
        {
            // Bind status is a bit set; the Sina bit being set counts as already authorized.
            if ((GlobalConfigInstance.
                LogonUserInfo.CurrentUserInfo.
                UserWeiboBindStatus & WeiBoBindStatus.Sina) > 0)
            {
                return true;
            }
            return false;
        }

        private void SinaWeiboLogin()
        {
            // 注册验证回调
            AuthenticationView.OAuth2VerifyCompleted = SinaWeiboVerifyBack;

            // 注册浏览器取消事件
            AuthenticationView.OBrowserCancelled = SinaWeiboCancleEvent;
            Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    this.NavigationService.Navigate(new Uri("/WeiboSdk;component/PageViews/AuthenticationView.xaml", UriKind.Relative));
                });
                
        }



        /// <summary>
        /// Called from the SDK authentication page; UI work is sent to the dispatcher, and any
        /// error code other than the three handled here does nothing.
        /// </summary>
        private void SinaWeiboVerifyBack(bool isSucess, SdkAuthError errCode, SdkAuth2Res response)
        {
            // 授权成功
            if (errCode.errCode == SdkErrCode.SDKERR_SUCCESS)
            {
                // 保存授权.改成共享的
                if(response != null)
                {
                    // Access and refresh tokens are stored as one comma-joined string;
                    // SinaWeiboShare later takes the part before the first comma.
                    GlobalConfigInstance.
                        LogonUserInfo.SetUserWeiboBinding(
                            GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName,
                            WeiBoBindStatus.Sina,
                            true,
                            response.accesssToken + "," + response.refleshToken);
                }

                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    SinaWeiboShare();
                });
            }
            // 网络异常
            else if(errCode.errCode == SdkErrCode.SDKERR_HTTP_ERROR)
            {
                Deployment.Current.Dispatcher.BeginInvoke(()=>
                {
                    MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_NET_ERROR);
                });
            }
            // 分享微博、未授权、授权过期等出现的错误
            else if(errCode.errCode == SdkErrCode.SDKERR_PARAM_ERROR)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_SHARE_FAILED);
                });
            }

        }

        /// <summary>
        /// Cancelling the browser leaves the SDK page and returns here.
        /// </summary>
        private void SinaWeiboCancleEvent(object sender, EventArgs e)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                this.NavigationService.GoBack();
            });
        }

        private void SinaWeiboShare()
        {
            // Sharing needs a non-empty path to a file that exists; otherwise the user is told
            // there is no image.
            if (String.IsNullOrEmpty(sendImagePath) || !GlobalConfigInstance.m_IsolatedStorage.FileExists(sendImagePath))
            {
                MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_NO_IMAGE);
                return;
            }
            string message = messageText;

            // 为了躲避分享同样图片和信息出现重复内容错误
            Random ran = new Random(DateTime.Now.Second);
            // Next(10) gives 0 to 9, so from zero to nine spaces are appended and the message can
            // also stay unchanged.
            int rnd = ran.Next(10);
            for (int i = 0; i < rnd; i++)
            {
                message += " ";
            }

            // Only the access token, the first comma-separated part of the stored Sina key, is
            // sent.
            SdkShare picShare = new SdkShare
            {
                AccessToken = GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.SinaKey.Split(',')[0],
                PicturePath = sendImagePath,
                Message = message
            };

            picShare.Completed = new EventHandler<SendCompletedEventArgs>(SinaWeiboShareCallback);
            picShare.Show();
        }

        private void SinaWeiboShareCallback(object sender, SendCompletedEventArgs e)
        {
            if (e.IsSendSuccess)
            {
                MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_SHARE_SUCCESS);
                // The newest back-stack entry is removed before going back, so this success path
                // lands one entry further back than a plain GoBack would.
                NavigationService.RemoveBackEntry();
                NavigationService.GoBack();
            }
            else
            {
                MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_SHARE_FAILED);
            }
        }

        #endregion

        #region 人人网相关的方法

        private bool RenrenIsAccess()
        {
            // Same bit-set test as for Sina, with the Renren flag.
            if ((GlobalConfigInstance.
                LogonUserInfo.CurrentUserInfo.
                UserWeiboBindStatus & WeiBoBindStatus.Renren) > 0)
            {
                return true;
            }
            return false;
        }

        // 人人网登录对话框
        private void RenrenLogin()
        {
            // Permissions asked for at login: feed and blog publishing and photo upload.
            List<string> scopelist = new List<string>() { "publish_feed", "publish_blog", "photo_upload" };
            rrapi.Login(this, scopelist, new LoginCompletedHandler(Renren_LoginCompletedHandler));
        }

        // 人人网登录回调函数
        public void Renren_LoginCompletedHandler(object sender, LoginCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Renren is bound with an empty key string; the token stays in the shared Renren
                // client.
                GlobalConfigInstance.
                    LogonUserInfo.SetUserWeiboBinding(
                    GlobalConfigInstance.LogonUserInfo.
                    CurrentUserInfo.UserName,
                    WeiBoBindStatus.Renren, true, "");
                this.RenrenShare();
            }
            else
            {
                MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_SHARE_FAILED);
            }
        }

        // 人人上传图片
        private void RenrenShare()
        {
            // 如果图片不存在则分享失败
            if (!GlobalConfigInstance.m_IsolatedStorage.FileExists(sendImagePath))
            {
                MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_NO_IMAGE);
                return;
            }

            // An upload already in flight makes further taps do nothing until RenrenShareCallback
            // clears the flag.
            if (m_networking == true)
            {
                return;
            }
            m_networking = true;
            progressOverlay.Visibility = Visibility.Visible;
            // Photo upload runs asynchronously; RenrenShareCallback clears the busy flag and hides
            // the overlay whatever the result.
            rrapi.PublishPhoto(sendImagePath, new UploadPhotoCompletedHandler(RenrenShareCallback), this.messageText, 0);

        }

        private void RenrenShareCallback(object sender, UploadPhotoCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_SHARE_SUCCESS);
                this.NavigationService.GoBack();
            }
            else
            {
                MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_SHARE_FAILED);
            }
            m_networking = false;
            progressOverlay.Visibility = Visibility.Collapsed;
        }

        #endregion

        #region 腾讯微博相关方法

        private bool TencentWeiboIsAccess()
        {
            if ((GlobalConfigInstance.
                LogonUserInfo.CurrentUserInfo.
                UserWeiboBindStatus & WeiBoBindStatus.Tencent) > 0)
            {
                return true;
            }
            return false;
        }

        private void TencentWeiboLogin()
        {
            // Shows the OAuth view by copying the page's own visibility, which is visible while
            // the page is shown.
            tencentOAuthControl.Visibility = this.Visibility;
            tencentOAuthControl.OAuthLogin((callback) =>
            {
                if (callback.Succeed)
                {
                    // The new token is set on the SDK configuration and also saved as "key,secret"
                    // in the user binding, which TencentWeiboShare reads back.
                    OAuthConfigruation.AccessToken = callback.Data;
                    GlobalConfigInstance.
                        LogonUserInfo.SetUserWeiboBinding(
                        GlobalConfigInstance.LogonUserInfo.
                        CurrentUserInfo.UserName,
                         WeiBoBindStatus.Tencent,
                         true,
                         callback.Data.TokenKey + "," + callback.Data.TokenSecret);
                    this.tencentOAuthControl.Visibility = Visibility.Collapsed;
                    TencentWeiboShare();
                    return;
                }
                else
                {
                    MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_SHARE_FAILED);
                }
            });


        }

        private void TencentWeiboShare()
        {
            if (OAuthConfigruation.AccessToken == null)
            {
                OAuthConfigruation.AccessToken = new AccessToken();
            }

            // The token is rebuilt each time from the stored "key,secret" string, so the key must
            // contain a comma or indexing [1] throws.
            OAuthConfigruation.AccessToken.TokenKey = GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.TencentKey.Split(',')[0];
            OAuthConfigruation.AccessToken.TokenSecret = GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.TencentKey.Split(',')[1];
            BitmapImage bmpImg = new BitmapImage();
            // 判断图片要分享是什么
            if (GlobalConfigInstance.m_IsolatedStorage.FileExists(sendImagePath))
			{
				// The image is decoded into a BitmapImage before upload; a missing file ends the
				// share with a message.
				using (IsolatedStorageFileStream fileStream = GlobalConfigInstance.m_IsolatedStorage.OpenFile(sendImagePath, FileMode.Open))
				{
                    bmpImg.SetSource(fileStream);
				}
			}
			else
			{
                MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_NO_IMAGE);
                return;
			}

            // The busy check comes after the image is loaded, so a second tap still decodes the
            // file before it is ignored.
            if (m_networking == true)
            {
                return;
            }
            m_networking = true;

            progressOverlay.Visibility = Visibility.Visible;
            UploadPic uploadPic = new UploadPic(bmpImg);

            ServiceArgument serviceArgu = new ServiceArgument
            {
                Content = messageText + "　",
                Pic = uploadPic

            };
            // The SDK callback is sent to the dispatcher because it updates UI: it shows the
            // result, goes back on success, and always clears the busy flag and overlay.
            Action<Callback<object>> addPicAction = callback =>
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    if (callback.InnerException == null)
                    {
                        MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_SHARE_SUCCESS);
                        this.NavigationService.GoBack();
                    }
                    else
                    {
                        MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_SHARE_FAILED);
                    }
                    m_networking = false;
                    progressOverlay.Visibility = Visibility.Collapsed;
                });
                  
            };
            tencentService.AddPic(serviceArgu, addPicAction);
        }

        #endregion

        #region Facebook分享相关方法

        private bool FacebookIsAccess()
        {
            if ((GlobalConfigInstance.
                LogonUserInfo.CurrentUserInfo.
                UserWeiboBindStatus & WeiBoBindStatus.Facebook) > 0)
            {
                return true;
            }
            return false;
        }

        private void FacebookLogin()
        {
            FacebookWebBrowser.Visibility = Visibility.Visible;
            // Login opens in the page's embedded browser, asking only for publish_stream
            // permission.
            Uri facebookLoginUrl = GetFacebookLoginUrl("YOUR_FACEBOOK_APP_ID",
                                            "publish_stream");
            FacebookWebBrowser.Navigate(facebookLoginUrl);
        }

        private Uri GetFacebookLoginUrl(string appId, string extendedPermissions)
        {
            // for WP7 use touch mobile
            var parameters = new Dictionary<string, object>();
            parameters["client_id"] = appId;
            // The standard login-success redirect; FacebookWebBrowser_Navigated reads the token
            // from it.
            parameters["redirect_uri"] = "https://www.facebook.com/connect/login_success.html";
            // response_type "token" asks for the access token in the redirect URL itself, so no
            // server exchange is needed.
            parameters["response_type"] = "token";
            // The touch display mode requests the mobile login layout.
            parameters["display"] = "touch";

            if (!string.IsNullOrEmpty(extendedPermissions))
            {
                parameters["scope"] = extendedPermissions;
            }
            return _facebook.GetLoginUrl(parameters);
        }

        private void FacebookWebBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            FacebookOAuthResult facebookOAuthResult;

            // Every browser navigation arrives here; only URLs the client can parse as an OAuth
            // callback go further, so normal login pages are ignored.
            if (!_facebook.TryParseOAuthCallbackUrl(e.Uri, out facebookOAuthResult))
            {
                
                return;
            }

            if (facebookOAuthResult.IsSuccess)
            {
                // The access token is saved as it is, with no comma-joined parts, and
                // FacebookShare reads it back directly.
                GlobalConfigInstance.
                LogonUserInfo.SetUserWeiboBinding(
                GlobalConfigInstance.LogonUserInfo.
                CurrentUserInfo.UserName,
                WeiBoBindStatus.Facebook,
                true,
                facebookOAuthResult.AccessToken);
                FacebookWebBrowser.Visibility = Visibility.Collapsed;
                FacebookShare();
            }
            else
            {
                MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_SHARE_FAILED);
            }
        }

        private void FacebookShare()
        {
            if (!GlobalConfigInstance.m_IsolatedStorage.FileExists(sendImagePath))
            {
                MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_NO_IMAGE);
                return;
            }

            if (m_networking == true)
            {
                return;
            }
            m_networking = true;

            progressOverlay.Visibility = Visibility.Visible;

            using (IsolatedStorageFileStream fileStream = GlobalConfigInstance.m_IsolatedStorage.OpenFile(sendImagePath, FileMode.Open))
            {
                // The whole file is read into memory in one buffer for the upload.
                byte[] data = new byte[fileStream.Length];
                fileStream.Read(data, 0, Convert.ToInt32(fileStream.Length));

                FacebookMediaObject media = new FacebookMediaObject();
                // Content type comes from the file extension, compared in lower case; any other
                // extension leaves ContentType unset.
                if (sendImagePath.ToLower().EndsWith(".jpg"))
                {
                    media.ContentType = "image/jpeg";
                }
                else if (sendImagePath.ToLower().EndsWith(".png"))
                {
                    media.ContentType = "image/png";
                }
                else if (sendImagePath.ToLower().EndsWith(".bmp"))
                {
                    media.ContentType = "image/bmp";
                }
                else if (sendImagePath.ToLower().EndsWith(".gif"))
                {
                    media.ContentType = "image/gif";
                }

                media.FileName = Path.GetFileName(sendImagePath);
                media.SetValue(data);

                //设置用户访问token
                _facebook.AccessToken = GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.FacebookKey;

                // Removing before adding keeps exactly one handler subscribed, so repeated shares
                // do not raise Facebook_PostCompleted more than once per post.
                _facebook.PostCompleted -= new EventHandler<FacebookApiEventArgs>(Facebook_PostCompleted);
                _facebook.PostCompleted += new EventHandler<FacebookApiEventArgs>(Facebook_PostCompleted);

                // Posts the image as the "source" parameter to the current user's photos; the
                // result arrives in Facebook_PostCompleted.
                _facebook.PostAsync(
                    "/me/photos",
                //a set of parameters to post.
                new Dictionary<string, object> { { "source", media } });
            }
        }

        public void Facebook_PostCompleted(object sender, FacebookApiEventArgs e)
        {
            // The completion event may arrive off the UI thread, so the message boxes, navigation
            // and overlay updates run through the dispatcher.
            Deployment.Current.
                Dispatcher.
                BeginInvoke(() =>
                {
                    // A cancelled post counts as a failure; only a finished post with no error
                    // counts as success and goes back.
                    if (e.Cancelled)
                    {
                        MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_SHARE_FAILED);
                    }
                    else if (e.Error == null)
                    {
                        MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_SHARE_SUCCESS);
                        this.NavigationService.GoBack();
                    }
                    else
                    {
                        MessageBox.Show(LanguagePackage.Language.WEIBOSHARE_MSG_SHARE_FAILED);
                    }
                    // The busy flag and overlay are reset after every outcome, so a failed post
                    // can be retried.
                    m_networking = false;
                    progressOverlay.Visibility = Visibility.Collapsed;
                });
        }


        #endregion
    }
}
