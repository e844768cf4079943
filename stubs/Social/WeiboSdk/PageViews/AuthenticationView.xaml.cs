// Stands in for the Sina Weibo SDK's sign-in page: Allow signs the typed account in, Cancel (or Back) cancels.
using System;
using System.ComponentModel;
using System.Windows;
using Microsoft.Phone.Controls;
using WeiboSdk.Models;

namespace WeiboSdk.PageViews
{
    public partial class AuthenticationView : PhoneApplicationPage
    {
        #region Properties
        public static OAuth2LoginBack OAuth2VerifyCompleted { get; set; }
        public static EventHandler OBrowserCancelled { get; set; }
        #endregion

        public AuthenticationView()
        {
            InitializeComponent();
        }

        #region Events
        /// <summary>
        /// Leaves the page and reports the result: a token pair for the typed account, or a
        /// parameter error when none was typed.
        /// </summary>
        private void butAllow_Click(object sender, RoutedEventArgs e)
        {
            string account = txtAccount.Text.Trim();
            NavigationService.GoBack();
            if (OAuth2VerifyCompleted != null)
            {
                if (account.Length > 0)
                {
                    OAuth2VerifyCompleted(true, new SdkAuthError { errCode = SdkErrCode.SDKERR_SUCCESS }, SdkAccount.SignIn(account));
                }
                else
                {
                    OAuth2VerifyCompleted(false, new SdkAuthError { errCode = SdkErrCode.SDKERR_PARAM_ERROR }, null);
                }
            }
        }

        /// <summary>
        /// The caller's cancel handler leaves the page.
        /// </summary>
        private void butCancel_Click(object sender, RoutedEventArgs e)
        {
            if (OBrowserCancelled != null)
            {
                OBrowserCancelled(this, EventArgs.Empty);
            }
            else
            {
                NavigationService.GoBack();
            }
        }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            if (OBrowserCancelled != null)
            {
                e.Cancel = true;
                OBrowserCancelled(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
