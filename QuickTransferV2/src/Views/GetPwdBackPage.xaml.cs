/*
 * Requests a forgotten password by phone number. The country code sits on butSelectLocation and is
 * set through SelectionLocationPage, while the number is typed into txtPhoneNumber. Each text
 * change re-checks the number and enables or disables the Next button. A click builds the full
 * number and runs GetPasswordProtocol. The callback reports the result and, on success, opens
 * LogonPage with the typed number. The back key during a request hides the overlay and flags the
 * response to be ignored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using QuickTransferLibV2.Protocol;
using QuickTransferLibV2.Misc;
using System.Windows.Threading;
using System.Windows.Navigation;
using Coding4Fun.Phone.Controls;


namespace QuickTransferV2
{
    public partial class GetPwdBackPage : PhoneApplicationPage
    {
        /// <summary>
        /// Created with the page and configured once in BuildApplicationBar.
        /// </summary>
        private ApplicationBarIconButton m_AppBarGetPwd = new ApplicationBarIconButton(new Uri(@"/icons/appbar.next.rest.png", UriKind.Relative));
        /// <summary>
        /// Set by the back key while the request is busy, and checked by the callback.
        /// </summary>
        private bool m_bCancelProtocol = false;
        private GetPasswordProtocol m_proGetPassword;

        public GetPwdBackPage()
        {
            InitializeComponent();

            BuildApplicationBar();
        }

        private void BuildApplicationBar()
        {
            // Set the page's ApplicationBar to a new instance of ApplicationBar.
            ApplicationBar = new ApplicationBar();
            ApplicationBar.BackgroundColor = Color.FromArgb(0xff, 0x14, 0x14, 0x14);
            ApplicationBar.ForegroundColor = Colors.White;

            // Starts disabled until txtPhoneNumber_TextChanged finds a valid number.
            m_AppBarGetPwd.IsEnabled = false;
            m_AppBarGetPwd.Text = LanguagePackage.Language.APPBAR_BUT_NEXT;

            ApplicationBar.Buttons.Add(m_AppBarGetPwd);

            m_AppBarGetPwd.Click += new EventHandler(appBarGetPwd_Click);
        }

        private void appBarGetPwd_Click(object sender, EventArgs e)
        {
            progressOverlay.Visibility = System.Windows.Visibility.Visible;

            m_bCancelProtocol = false;
            // Disabled so the request cannot be sent twice. The callback enables it again.
            m_AppBarGetPwd.IsEnabled = false;

            String phoneNumber = String.Empty;

            // Leading and trailing '+' and spaces are removed, so "+86" becomes "86".
            String locationNumber = butSelectLocation.Content.ToString().TrimStart(new char[] {'+', ' '});
            if (!String.IsNullOrEmpty(locationNumber))
            {
                // Codes other than 86 get the "00" international prefix: code 44 with 2071234567
                // becomes "00442071234567". Code 86 sends the bare number. An empty code leaves
                // phoneNumber empty.
                if ("86" != locationNumber)
                {
                    phoneNumber = "00" + locationNumber + txtPhoneNumber.Text;
                }
                else
                {
                    phoneNumber = txtPhoneNumber.Text;
                }

                
            }

            m_proGetPassword = new GetPasswordProtocol(phoneNumber, proGetPasswordRespCallback);
            m_proGetPassword.ProtocolRun();
        }

        private void proGetPasswordRespCallback(GetPassword_Response respContent, Exception ex, String svrResponse)
        {
            // The overlay and button are restored before the cancel check, so a cancelled request
            // also leaves the button usable.
            this.Dispatcher.BeginInvoke(() =>
            {
                progressOverlay.Visibility = System.Windows.Visibility.Collapsed;
                m_AppBarGetPwd.IsEnabled = true;
            });

            if (m_bCancelProtocol)
            {
                return;
            }

            if (ex != null)
            {
                this.Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_NET_ERROR, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                });
                return;
            }

            if (respContent != null)
            {
                // Code 0 confirms and opens LogonPage. Code 1 shows the not-registered message and
                // clears the number. Code 2 shows ERR_TIPMSG_MOREVERIFYCODE. Any other code, or a
                // null response, gets the protocol-fault message with the error caption.
                if (respContent._ResualtCode == 0)
                {
                    this.Dispatcher.BeginInvoke(() =>
                    {
                        MessageBox.Show(LanguagePackage.Language.INFO_TIP_MSG_GETPASSWORD, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                        // Only the typed number is passed on, without the country code.
                        this.NavigationService.Navigate(new Uri("/Views/LogonPage.xaml?PhoneNumber=" + txtPhoneNumber.Text, UriKind.Relative));
                    });
                    return;
                }
                else if (respContent._ResualtCode == 1)
                {
                    this.Dispatcher.BeginInvoke(() =>
                    {
                        MessageBox.Show(LanguagePackage.Language.INFO_TIP_MSG_NOREGISTER, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                        txtPhoneNumber.Text = "";
                    });
                    return;
                }
                else if (respContent._ResualtCode == 2)
                {
                    this.Dispatcher.BeginInvoke(() =>
                    {
                        MessageBox.Show(LanguagePackage.Language.ERR_TIPMSG_MOREVERIFYCODE, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                    });
                    return;
                }
            }

            this.Dispatcher.BeginInvoke(() =>
            {
                MessageBox.Show(LanguagePackage.Language.ERR_TIPMSG_PROTOCOLFAULT, LanguagePackage.Language.MSGBOX_WND_MSGERROR, MessageBoxButton.OK);

            });

        }

        private void txtPhoneNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The number is valid if "+code" plus the typed digits pass IsPhoneNumber, or, for a
            // code starting with 86, if the typed number alone passes IsChineseTelephone.
            Boolean bPhoneNumber = RegexFormat.IsPhoneNumber(butSelectLocation.Content.ToString() + txtPhoneNumber.Text, true);

            String strMobileLocation = RegexFormat.RemoveUnNumberChars(butSelectLocation.Content.ToString());

            if (strMobileLocation.StartsWith("86"))
            {
                bPhoneNumber |= RegexFormat.IsChineseTelephone(txtPhoneNumber.Text);
            }

            m_AppBarGetPwd.IsEnabled = bPhoneNumber;
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // Same back handling as the request flow expects: while the overlay is visible, only
            // the overlay is hidden and a busy request is flagged. Otherwise the default back
            // navigation runs.
            if (progressOverlay.Visibility == System.Windows.Visibility.Visible)
            {
                if (m_proGetPassword != null && m_proGetPassword.IsProtocolBusy())
                {
                    m_bCancelProtocol = true;
                }

                progressOverlay.Visibility = System.Windows.Visibility.Collapsed;

                e.Cancel = true;
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            GC.Collect();

            // Setting the text raises TextChanged, so a number passed back in is re-checked and
            // the button state follows it.
            if (NavigationContext.QueryString.ContainsKey("PhoneNumber"))
            {
                txtPhoneNumber.Text = NavigationContext.QueryString["PhoneNumber"];
            }

            if (NavigationContext.QueryString.ContainsKey("SelectLocation"))
            {
                // A "+" is put in front so the button shows the code the same way the click
                // handler trims it.
                butSelectLocation.Content = "+" + NavigationContext.QueryString["SelectLocation"];
            }
        }

        private void butSelectLocation_Click(object sender, RoutedEventArgs e)
        {
            // This page's path goes to the selection page as ParentPage. The chosen code returns
            // here as SelectLocation, which OnNavigatedTo reads.
            NavigationService.Navigate(new Uri("/Views/SelectionLocationPage.xaml?ParentPage=/Views/GetPwdBackPage.xaml", UriKind.Relative));
        }
    }
}
