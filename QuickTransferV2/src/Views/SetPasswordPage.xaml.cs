/*
 * Lets a user choose a password during registration and submit it together with the phone number
 * passed in from the previous page. OnNavigatedTo reads PhoneNumber and Location from the query
 * string, and the password handlers enable Next only while RegexFormat.IsVauledPassword accepts
 * the text. Next shows an overlay, builds the submitted number and runs SetPasswordProtocol. Its
 * callback routes all UI changes through the Dispatcher and either navigates to FinishRegisterPage
 * or shows an error. m_bCancelProtocol, set by the back key while a request is busy, makes the
 * callback drop the result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using QuickTransferV2;
using QuickTransferLibV2.Common;
using QuickTransferLibV2.Misc;
using Microsoft.Xna.Framework.Media;
using Microsoft.Phone.Tasks;
using System.Windows.Resources;
using ExifLib;
using QuickTransferLibV2.Protocol;
using System.ComponentModel;

namespace QuickTransferV2
{
    public partial class SetPasswordPage : PhoneApplicationPage
    {
        /// <summary>
        /// Starts disabled and is enabled by password validation or by the protocol callback.
        /// </summary>
        ApplicationBarIconButton m_AppBarNext = new ApplicationBarIconButton(new Uri("/icons/appbar.next.rest.png", UriKind.Relative));

        /// <summary>
        /// Kept so OnBackKeyPress can ask whether the request is still busy.
        /// </summary>
        SetPasswordProtocol m_proSetPassword;

        string m_RegPhoneNumber = string.Empty;
        /// <summary>
        /// Used when the query string has no Location, and compared against "86" when building the
        /// submitted number.
        /// </summary>
        string m_LocationCode = "86";
        /// <summary>
        /// Cleared on each Next press; when set, the callback only hides the overlay and ignores
        /// the response.
        /// </summary>
        bool m_bCancelProtocol = false;

        public SetPasswordPage()
        {
            InitializeComponent();

            BuildApplicationBar();
        }

        private void BuildApplicationBar()
        {
            this.ApplicationBar = new Microsoft.Phone.Shell.ApplicationBar();
            this.ApplicationBar.BackgroundColor = Color.FromArgb(255, 20, 20, 20);
            this.ApplicationBar.ForegroundColor = Colors.White;

            // Stays disabled until a password passes validation.
            m_AppBarNext.IsEnabled = false;
            m_AppBarNext.Text = LanguagePackage.Language.APPBAR_BUT_NEXT;
            this.ApplicationBar.Buttons.Add(m_AppBarNext);
            m_AppBarNext.Click += new EventHandler(appBarNext_Click);
        }

        private void appBarNext_Click(object sender, EventArgs e)
        {
            // The visible overlay and the disabled button block a second submission, and the back
            // key uses the overlay's visibility to choose between cancelling and leaving.
            progressOverlay.Visibility = Visibility.Visible;
            m_bCancelProtocol = false;
            m_AppBarNext.IsEnabled = false;

            // If m_LocationCode is empty, for example when Location was just "+" and trimming
            // removed it, this stays empty and an empty number is submitted.
            string strNumberForSubmit = string.Empty;
            // Without a Location in the query the code is 86. A code other than "86" is prefixed
            // with "00", e.g. code "44" and number "7700" become "00447700"; for "86" the bare
            // number is sent.
            if (!string.IsNullOrEmpty(m_LocationCode))
            {
                if (m_LocationCode != "86")
                {
                    strNumberForSubmit = "00" + m_LocationCode + m_RegPhoneNumber;
                }
                else
                {
                    strNumberForSubmit = m_RegPhoneNumber;
                }
            }
            
            // The password is taken from txtPassword.Text, not from a PasswordBox.
            m_proSetPassword = new SetPasswordProtocol(strNumberForSubmit, txtPassword.Text, proSetPasswordRespCallback);
            m_proSetPassword.ProtocolRun();
        }

        private void proSetPasswordRespCallback(SetPassword_Response respContent, Exception ex, string svrResponse)
        {
            // The response may arrive off the UI thread, so every control access is dispatched;
            // the button is re-enabled on every outcome, including cancellation.
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    m_AppBarNext.IsEnabled = true;
                }));

            if (m_bCancelProtocol)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        progressOverlay.Visibility = Visibility.Collapsed;
                    }));
                return;
            }

            if (ex != null)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        progressOverlay.Visibility = Visibility.Collapsed;
                        MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_NET_ERROR, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                    }));
            }
            else if (respContent != null && respContent._ResualtCode == 0)
            {
                // Success needs a non-null response with _ResualtCode 0; a null response without
                // an exception, or any other code, falls to the protocol-fault branch.
                this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        progressOverlay.Visibility = Visibility.Collapsed;
                        // Only the password is escaped with Uri.EscapeDataString; the phone number
                        // and location are appended as they are.
                        NavigationService.Navigate(new Uri("/Views/FinishRegisterPage.xaml?PhoneNumber=" + m_RegPhoneNumber + "&Password=" + Uri.EscapeDataString(txtPassword.Text) + "&Location=" + m_LocationCode, UriKind.Relative));
                    }));
            }
            else
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        progressOverlay.Visibility = Visibility.Collapsed;
                        MessageBox.Show(LanguagePackage.Language.ERR_TIPMSG_PROTOCOLFAULT, LanguagePackage.Language.MSGBOX_WND_MSGERROR, MessageBoxButton.OK);
                    }));
            }
        }

        private void txtPassword_TextChanged(object sender, TextChangedEventArgs e)
        {
            PhoneTextBox txt = sender as PhoneTextBox;

            if (txt != null)
            {
                // Runs on every edit, so the button always reflects whether the current text is
                // valid.
                m_AppBarNext.IsEnabled = RegexFormat.IsVauledPassword(txt.Text);
            }
        }

        private void pwdPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox pwd = sender as PasswordBox;

            if (pwd != null)
            {
                m_AppBarNext.IsEnabled = RegexFormat.IsVauledPassword(pwd.Password);
            }
        }

        private void butPrivacy_Click(object sender, RoutedEventArgs e) { NavigationService.Navigate(new Uri("/PrivacyPage.xaml", UriKind.Relative)); }

        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // Default back navigation is always cancelled: the page either cancels a pending
            // request or navigates to MainPage itself with Abort=true.
            e.Cancel = true;

            if (progressOverlay.Visibility == Visibility.Visible)
            {
                if (m_proSetPassword != null && m_proSetPassword.IsProtocolBusy())
                {
                    // The request is not stopped; the flag only makes its callback ignore the
                    // result.
                    m_bCancelProtocol = true;
                }

                progressOverlay.Visibility = Visibility.Collapsed;
                return;
            }
            else
            {
                Uri uri = new Uri("/MainPage.xaml?Abort=true", UriKind.Relative);
                NavigationService.Navigate(uri);
                return;
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            GC.Collect();

            if (NavigationContext.QueryString.ContainsKey("PhoneNumber"))
            {
                m_RegPhoneNumber = NavigationContext.QueryString["PhoneNumber"];
            }

            if (NavigationContext.QueryString.ContainsKey("Location"))
            {
                // Leading and trailing '+' and spaces are removed, so "+86" becomes "86" and the
                // bare number is sent.
                m_LocationCode = NavigationContext.QueryString["Location"].Trim(new char[]{'+',' '});
            }
        }
    }
}
