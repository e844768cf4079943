/*
 * Lets the signed-in user bind or unbind sharing accounts: Sina Weibo, Tencent Weibo and Renren
 * when the app language is Simplified Chinese, and Facebook otherwise. Each service has a toggle
 * switch that mirrors a flag bit in the user's bind status. Switching on starts that service's
 * login flow, and switching off clears the binding. Each login flow leaves the switch off until
 * its success callback stores the credentials through SetUserWeiboBinding and turns the switch
 * back on. The back key first closes any login overlay, the Tencent OAuth control or the Facebook
 * browser, before the page itself goes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.ComponentModel;
using WeiboSdk.Models;
using WeiboSdk;
using WeiboSdk.Infrastructure;
using WeiboSdk.PageViews;
using Facebook;
using System.Windows.Navigation;
using RenrenSDKLibrary;
using RenrenSDKLibrary.Controls;
using Microsoft.Phone.Tasks;
using QuickTransferLibV2.Configs;
using TencentWeiboSDK.Services;
using TencentWeiboSDK.Behaviors;
using TencentWeiboSDK;
using TencentWeiboSDK.Model;




namespace QuickTransferV2
{
    public partial class ShareWeiboPage : PhoneApplicationPage
    {
        //人人网实例
        RenrenAPI rrapi = App.rrapi;

        //Facebook 实例
        readonly FacebookClient _facebook = new FacebookClient();

        // 构造函数
        public ShareWeiboPage()
        {
            InitializeComponent();

            // Only this language shows the three Chinese services; any other language shows only
            // Facebook.
            if (QuickTransferLibV2.Configs.VariableParam.m_LocationLanguage == QuickTransferLibV2.Configs.LanguageLocation.ChineseSimplified)
            {
                //人人网，新浪微博，腾讯微博默认可见
                gridSina.Visibility = Visibility.Visible;
                gridTentent.Visibility = Visibility.Visible;
                gridRenRen.Visibility = Visibility.Visible;
                gridFacebook.Visibility = Visibility.Collapsed;
                // The Checked handlers test the bind status first, so checking a switch here for
                // an already bound service starts no login.
                if (SinaWeiboIsAccess())
                {
                    switchSina.IsChecked = true;
                }
                if (TencentWeiboIsAccess())
                {
                    switchTentent.IsChecked = true;
                }
                if (RenrenIsAccess())
                {
                    switchRenRen.IsChecked = true;
                }
            }
            else
            {
                //Facebook默认可见
                gridSina.Visibility = Visibility.Collapsed;
                gridTentent.Visibility = Visibility.Collapsed;
                gridRenRen.Visibility = Visibility.Collapsed;
                gridFacebook.Visibility = Visibility.Visible;
                if (FacebookIsAccess())
                {
                    switchFacebook.IsChecked = true;
                }
            }
        }
        
        /// <summary>
        /// Back handling runs in order. A visible Tencent login control or Facebook browser is
        /// hidden and the press is swallowed. When the page content is a BrowserControl, the
        /// default back action is allowed. Otherwise the page navigates back itself and cancels the
        /// default.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            //当人人网 WEB控件存在的时候需要拦截backkey，强制返回上级页
            if (this.tencentOAuthControl.Visibility == Visibility.Visible)
            {
                this.tencentOAuthControl.Visibility = Visibility.Collapsed;
                e.Cancel = true;
                return;
            }
            if (this.FacebookWebBrowser.Visibility == Visibility.Visible)
            {
                this.FacebookWebBrowser.Visibility = Visibility.Collapsed;
                e.Cancel = true;
                return;
            }
            if (this.Content is BrowserControl)
            {
                e.Cancel = false;
                return; 
            }

            this.NavigationService.GoBack();
            e.Cancel = true; 
        }



        #region 设置微博 事件
        /// <summary>
        /// Checked and Unchecked act only when the bind status disagrees with the switch, so
        /// switches set from code (constructor, login start, success callbacks) trigger no second
        /// login or logout.
        /// </summary>
        private void switchSina_Checked(object sender, RoutedEventArgs e)
        {
            if (!SinaWeiboIsAccess())
                SinaWeiboLogin();
        }

        private void switchSina_Unchecked(object sender, RoutedEventArgs e)
        {
            if (SinaWeiboIsAccess())
                SinaWeiboLogout();
        }

        /// <summary>
        /// Toggles the binding from the current bind status, whatever the switch shows.
        /// </summary>
        private void switchSina_Click(object sender, RoutedEventArgs e)
        {
            if (!SinaWeiboIsAccess())
                SinaWeiboLogin();
            else
                SinaWeiboLogout();
        }

        /// <summary>
        /// The bind status is a flags value; the service counts as bound when its bit is set.
        /// </summary>
        private bool SinaWeiboIsAccess()
        {
            if ((GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserWeiboBindStatus & WeiBoBindStatus.Sina) > 0)
                return true;
  
            return false;
        }
        
        /// <summary>
        /// Only the bind flag is cleared; no SDK call is made for Sina.
        /// </summary>
        private void SinaWeiboLogout()
        {
            GlobalConfigInstance.LogonUserInfo.SetUserWeiboBinding(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName, WeiBoBindStatus.Sina, false);
        }

        private void SinaWeiboLogin()
        {
            //避免交互过程中，用户突然点了返回. 导致切换变为开.确认了登录才可以强制切换
            this.switchSina.IsChecked = false;

            // These callbacks are static members of the SDK's AuthenticationView, so they are set
            // before navigating there and replace any earlier ones.
            AuthenticationView.OAuth2VerifyCompleted = (e1, e2, e3) => SinaWeiboVerifyBack(e1, e2, e3);
            AuthenticationView.OBrowserCancelled = new EventHandler(SinaWeiboCancleEvent);

            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                this.NavigationService.Navigate(new Uri("/WeiboSdk;component/PageViews/AuthenticationView.xaml", UriKind.Relative));
            });
        }

        /// <summary>
        /// On success, the access and refresh tokens are stored joined by a comma. Only HTTP and
        /// parameter errors show a message, and other codes are ignored. UI work is queued on the
        /// dispatcher so it runs on the UI thread.
        /// </summary>
        private void SinaWeiboVerifyBack(bool isSucess, SdkAuthError errCode, SdkAuth2Res response)
        {
            if (errCode.errCode == SdkErrCode.SDKERR_SUCCESS)
            {
                if ((response != null))
                    GlobalConfigInstance.LogonUserInfo.SetUserWeiboBinding(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName, WeiBoBindStatus.Sina, true, response.accesssToken + "," + response.refleshToken);
 
                Deployment.Current.Dispatcher.BeginInvoke(() => { 
                    this.switchSina.IsChecked = true;
                    MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_LOGIN_SUCCESS);
                });
            }
            else if (errCode.errCode == SdkErrCode.SDKERR_HTTP_ERROR)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() => MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_NET_ERROR));
            }
            else if (errCode.errCode == SdkErrCode.SDKERR_PARAM_ERROR)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() => MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_LOGIN_FAILED));
            }
        }

        /// <summary>
        /// Leaving the SDK login page returns here, and the switch stays off as SinaWeiboLogin left
        /// it.
        /// </summary>
        private void SinaWeiboCancleEvent(object sender, EventArgs e)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() => this.NavigationService.GoBack());
        }


        #endregion

        #region 人人网设置
        private void switchRenRen_Checked(object sender, RoutedEventArgs e)
        {
            if (!RenrenIsAccess())
                RenrenLogin();
        }

        private void switchRenRen_Unchecked(object sender, RoutedEventArgs e)
        {
            if (RenrenIsAccess())
                RenrenLogout();
        }


        private void switchRenRen_Click(object sender, RoutedEventArgs e)
        {
            if (!RenrenIsAccess())
                RenrenLogin();
            else
                RenrenLogout();
        }

        private bool RenrenIsAccess()
        {
            if ((GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserWeiboBindStatus & WeiBoBindStatus.Renren) > 0)
                return true;

            return false;
        }
        private void RenrenLogout()
        {
            // Ends the SDK session before removing the bind flag.
            rrapi.LogOut();
            GlobalConfigInstance.LogonUserInfo.SetUserWeiboBinding(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName, WeiBoBindStatus.Renren, false);
        }

        private void RenrenLogin()
        {
            //避免交互过程中，用户突然点了返回. 导致切换变为开.确认了登录才可以强制切换
            this.switchRenRen.IsChecked = false;

            // Drops any still-valid token so the login always starts fresh, then requests feed,
            // blog and photo-upload scopes. Renren_LoginCompletedHandler receives the result.
            if (rrapi.IsAccessTokenValid()) rrapi.LogOut();
            var scopeList = new List<string>()
          {
            "publish_feed",
            "publish_blog",
            "photo_upload",
          };
            rrapi.Login(this, scopeList, Renren_LoginCompletedHandler);

        }

        //人人网登录回调
        public void Renren_LoginCompletedHandler(object sender, LoginCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // Only the bind flag is recorded here, with an empty credential string; the token
                // stays with the RenrenAPI instance.
                GlobalConfigInstance.LogonUserInfo.SetUserWeiboBinding(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName, WeiBoBindStatus.Renren, true, "");
                this.switchRenRen.IsChecked = true;
                MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_LOGIN_SUCCESS);
            }
            else
            {
                MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_LOGIN_FAILED);
            }
        }
        #endregion

        #region 腾讯微博设置
        private void switchTentent_Checked(object sender, RoutedEventArgs e)
        {
            if (!TencentWeiboIsAccess())
            {
                TencentWeiboLogin();
            }
        }

        private void switchTentent_Unchecked(object sender, RoutedEventArgs e)
        {
            if (TencentWeiboIsAccess())
            {
                TencentWeiboLogout();
            }
        }

        private void switchTentent_Click(object sender, RoutedEventArgs e)
        {
            if (!TencentWeiboIsAccess())
            {
                TencentWeiboLogin();
            }
            else
            {
                TencentWeiboLogout();
            }

        }

        private bool TencentWeiboIsAccess()
        {
            if ((GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserWeiboBindStatus & WeiBoBindStatus.Tencent) > 0)
                return true;

            return false;
        }
        private void TencentWeiboLogout()
        {
            // Clears the SDK's stored token first, then the bind flag.
            OAuthConfigruation.ClearAccessToken();
            GlobalConfigInstance.LogonUserInfo.SetUserWeiboBinding(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName, WeiBoBindStatus.Tencent, false);
        }

        private void TencentWeiboLogin()
        {
            //避免交互过程中，用户突然点了返回. 导致切换变为开.确认了登录才可以强制切换
            this.switchTentent.IsChecked = false;

            // Copies the page's own Visibility, which is visible while the page shows, to reveal
            // the login control. It is hidden again on success or by the back key.
            this.tencentOAuthControl.Visibility = this.Visibility;
            tencentOAuthControl.OAuthLogin(callback =>
            {
                if (callback.Succeed)
                {
                    // The token goes both into the SDK configuration and into the binding, as
                    // "key,secret".
                    OAuthConfigruation.AccessToken = callback.Data;
                    GlobalConfigInstance.LogonUserInfo.SetUserWeiboBinding(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName, WeiBoBindStatus.Tencent, true, callback.Data.TokenKey + "," + callback.Data.TokenSecret);
                    this.tencentOAuthControl.Visibility = Visibility.Collapsed;
                    this.switchTentent.IsChecked = true;
                    MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_LOGIN_SUCCESS);
                }
                else
                {
                    // On failure the control is left visible; the back key hides it.
                    MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_LOGIN_FAILED);
                }
            });
        }

        #endregion

        #region Facebook设置
        private void switchFacebook_Checked(object sender, RoutedEventArgs e)
        {
            if (!FacebookIsAccess())
            {
                FacebookLogin();
            }
        }

        private void switchFacebook_Unchecked(object sender, RoutedEventArgs e)
        {
            if (FacebookIsAccess())
            {
                FacebookLogout();
            }
        }

        private bool FacebookIsAccess()
        {
            if ((GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserWeiboBindStatus & WeiBoBindStatus.Facebook) > 0)
                return true;

            return false;
        }

        /// <summary>
        /// The binding is cleared at once, without waiting for the web logout to finish.
        /// </summary>
        private void FacebookLogout()
        {
            //因Facebook不支持javascript-redirect登出  所以监听登出webBrowser的loadCompleted事件 判断是否包也退出表单
            //if not  判断为正要加载退出窗体， 手动提交form，如果存在 判断为退出窗体加载完， 开始监听navigate事件
            LoadCompletedEventHandler loadCompleted = null;
            // Declared before assignment so the lambda can unsubscribe itself after its first run.
            loadCompleted = (sender, e) =>
            {
                if (FacebookWebBrowser.SaveToString().Contains("logout_form"))
                {
                    FacebookWebBrowser.InvokeScript("eval", new[] { "document.forms['logout_form'].submit();" });
                    FacebookWebBrowser.Visibility = Visibility.Collapsed;
                }

                //开始Navigated监听
                FacebookWebBrowser.LoadCompleted -= loadCompleted;
                FacebookWebBrowser.Navigated += FacebookWebBrowser_Navigated;
            };

            // Unhooking first keeps logout pages from being parsed as login callbacks;
            // loadCompleted hooks it again.
            FacebookWebBrowser.Navigated -= FacebookWebBrowser_Navigated;
            FacebookWebBrowser.LoadCompleted += loadCompleted;

            // Passes the stored Facebook token with confirm set to 1 and a next address for after
            // logout.
            var parameters = new Dictionary<string, object>
                                 {
                                     {"next", "http://www.facebook.com"},
                                     {"access_token", GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.FacebookKey},
                                     {"confirm", 1}
                                 };
            var logoutUri = _facebook.GetLogoutUrl(parameters);

            FacebookWebBrowser.Visibility = Visibility.Visible;
            FacebookWebBrowser.Navigate(logoutUri);

            GlobalConfigInstance.LogonUserInfo.SetUserWeiboBinding(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName, WeiBoBindStatus.Facebook, false);
        }

        private void FacebookLogin()
        {
            //避免交互过程中，用户突然点了返回. 导致切换变为开.确认了登录才可以强制切换
            this.switchFacebook.IsChecked = false;


            // Shows the embedded browser on the login page; FacebookWebBrowser_Navigated handles
            // the redirect that carries the token.
            FacebookWebBrowser.Visibility = Visibility.Visible;

            var uri = GetFacebookLoginUrl("YOUR_FACEBOOK_APP_ID", "publish_stream");
            FacebookWebBrowser.Navigate(uri);
        }

        /// <summary>
        /// Response type "token" puts the access token in the redirect URL, which
        /// FacebookWebBrowser_Navigated parses; "touch" asks for the mobile login layout.
        /// </summary>
        private Uri GetFacebookLoginUrl(string appId, string extendedPermissions)
        {
            var parameters = new Dictionary<string, object>
            {
                ["client_id"] = appId,
                ["redirect_uri"] = "https://www.facebook.com/connect/login_success.html", //Facebook提供缺失redirect_uri 填写此默认项
                ["response_type"] = "token",
                ["display"] = "touch"
            };

            // add the 'scope' only if we have extendedPermissions.
            if (!string.IsNullOrEmpty(extendedPermissions))
            {
                // A comma-delimited list of permissions
                parameters["scope"] = extendedPermissions;
            }

            return _facebook.GetLoginUrl(parameters);
        }

        /// <summary>
        /// Every browser navigation passes here. URLs that are not OAuth callbacks return early, so
        /// intermediate login pages do nothing.
        /// </summary>
        private void FacebookWebBrowser_Navigated(object sender, NavigationEventArgs e)
        {
            FacebookOAuthResult result;

            if (!_facebook.TryParseOAuthCallbackUrl(e.Uri, out result))
            {
                return;
            }

            if (result.IsSuccess)
            {
                // Success stores the access token, hides the browser and checks the switch, whose
                // Checked handler then finds the account bound. Failure leaves the browser open.
                GlobalConfigInstance.LogonUserInfo.SetUserWeiboBinding(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName, WeiBoBindStatus.Facebook, true, result.AccessToken);
                FacebookWebBrowser.Visibility = Visibility.Collapsed;
                switchFacebook.IsChecked = true;
                MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_LOGIN_SUCCESS);
            }
            else
            {
                MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_LOGIN_FAILED);
            }
        }
        #endregion
    }
}
