// Stands in for the Tencent Weibo SDK's OAuthLoginBrowser: an in-page sign-in with the account, Allow and Cancel.
using System;
using System.Windows;
using System.Windows.Controls;
using TencentWeiboSDK.Model;

namespace TencentWeiboSDK.Controls
{
    public class OAuthLoginBrowser : UserControl
    {
        #region Fields
        private TextBox m_txtAccount;
        private Action<Callback<AccessToken>> m_Callback;
        #endregion

        public OAuthLoginBrowser()
        {
            m_txtAccount = new TextBox { Name = "txtTencentAccount" };
            Button butAllow = new Button { Name = "butTencentAllow", Content = "Allow" };
            Button butCancel = new Button { Name = "butTencentCancel", Content = "Cancel" };
            butAllow.Click += butAllow_Click;
            butCancel.Click += butCancel_Click;
            StackPanel panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = "Tencent Weibo: sign in" });
            panel.Children.Add(m_txtAccount);
            panel.Children.Add(butAllow);
            panel.Children.Add(butCancel);
            Content = panel;
        }

        #region Methods
        public void OAuthLogin(Action<Callback<AccessToken>> callback)
        {
            m_Callback = callback;
            m_txtAccount.Text = "";
        }

        /// <summary>
        /// A typed account signs in with a token derived from it; an empty one fails and the
        /// control stays open.
        /// </summary>
        private void butAllow_Click(object sender, RoutedEventArgs e)
        {
            string account = m_txtAccount.Text.Trim();
            if (m_Callback == null)
            {
                return;
            }
            if (account.Length > 0)
            {
                m_Callback(new Callback<AccessToken> { Succeed = true, Data = new AccessToken { TokenKey = "tencent-" + account, TokenSecret = "tencent-secret-" + account } });
            }
            else
            {
                m_Callback(new Callback<AccessToken> { InnerException = new ArgumentException("no account") });
            }
        }

        private void butCancel_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
            if (m_Callback != null)
            {
                m_Callback(new Callback<AccessToken> { InnerException = new OperationCanceledException() });
            }
        }
        #endregion
    }
}
