// Stands in for Facebook's sign-in dialog: a popup with the account, Allow and Cancel that sends the page's browser to the redirect.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Phone.Controls;

namespace Facebook
{
    internal class FacebookSignIn : UserControl
    {
        #region Fields
        private static FacebookSignIn s_Open;
        private Popup m_Popup;
        private TextBox m_txtAccount;
        private string m_RedirectUri;
        private DispatcherTimer m_Watch;
        #endregion

        private FacebookSignIn(string redirectUri)
        {
            m_RedirectUri = redirectUri;
            m_txtAccount = new TextBox { Name = "txtFacebookAccount" };
            Button butAllow = new Button { Name = "butFacebookAllow", Content = "Allow" };
            Button butCancel = new Button { Name = "butFacebookCancel", Content = "Cancel" };
            butAllow.Click += (sender, e) => Finish(m_txtAccount.Text.Trim().Length > 0 ? "#access_token=facebook-" + Uri.EscapeDataString(m_txtAccount.Text.Trim()) + "&expires_in=0" : "?error=invalid_request");
            butCancel.Click += (sender, e) => Finish("?error=access_denied&error_reason=user_denied");
            StackPanel panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = "Facebook: sign in" });
            panel.Children.Add(m_txtAccount);
            panel.Children.Add(butAllow);
            panel.Children.Add(butCancel);
            Content = panel;
            m_Popup = new Popup { Child = this };
        }

        #region Methods
        /// <summary>
        /// A dialog left open gives way to the new one; the dialog lives in the page's browser, so it
        /// closes when that browser is hidden (Back on the page).
        /// </summary>
        internal static void Open(string redirectUri)
        {
            if (s_Open != null)
            {
                s_Open.Close();
            }
            FacebookSignIn dialog = new FacebookSignIn(redirectUri);
            WebBrowser browser = FindBrowser(Application.Current.RootVisual);
            dialog.m_Watch = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
            dialog.m_Watch.Tick += (sender, e) =>
            {
                if (browser != null && browser.Visibility != Visibility.Visible)
                {
                    dialog.Close();
                }
            };
            dialog.m_Watch.Start();
            dialog.m_Popup.IsOpen = true;
            s_Open = dialog;
        }

        private void Close()
        {
            m_Watch.Stop();
            m_Popup.IsOpen = false;
        }

        /// <summary>
        /// The dialog's answer reaches the caller as the real one does: the visible browser of the
        /// current page is sent to the redirect address with the token or the error.
        /// </summary>
        private void Finish(string result)
        {
            Close();
            WebBrowser browser = FindBrowser(Application.Current.RootVisual);
            if (browser != null)
            {
                browser.Navigate(new Uri(m_RedirectUri + result));
            }
        }

        private static WebBrowser FindBrowser(DependencyObject element)
        {
            WebBrowser browser = element as WebBrowser;
            if (browser != null && browser.Visibility == Visibility.Visible)
            {
                return browser;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                browser = FindBrowser(VisualTreeHelper.GetChild(element, i));
                if (browser != null)
                {
                    return browser;
                }
            }
            return null;
        }
        #endregion
    }
}
