/*
 * Login page that checks the typed phone number and password as they change, then sends a
 * LogonProtocol request. On success it stores or updates the local user record, sets the session
 * values in VariableParam and navigates to MainPage. The country code shown on the location button
 * is combined with the number in several places. The progress overlay marks a request in flight:
 * the button handlers show it, the replies hide it through the dispatcher, and the back key uses
 * it to cancel a pending logon. Register asks for a verification code and, on success, moves to
 * the verification page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Windows.Threading;
using LanguagePackage;
using QuickTransferLibV2.Protocol;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Database;
using QuickTransferLibV2.Cryptology;
using QuickTransferLibV2.Misc;
using System.ComponentModel;

namespace QuickTransferV2
{
    public partial class LogonPage : PhoneApplicationPage
    {
        /// <summary>
        /// Set by the back key while a logon is busy; the reply callback then only hides the
        /// overlay and ignores the result. It is reset to false on each new logon.
        /// </summary>
        private bool m_bCancelProtocol;
        /// <summary>
        /// Kept so the back key can ask whether the current logon request is still busy.
        /// </summary>
        private LogonProtocol m_proLogon;
        public LogonPage()
        {
            InitializeComponent();
        }

        private void butLogon_Click(object sender, RoutedEventArgs e)
        {
            // Saves the typed number as the last logon user before the request is sent, so it is
            // kept whether or not the logon succeeds.
            HelperAppSetting.SaveSetting<string>("LastLogonUser", txtPhoneNumber.Text);
            progressOverlay.Visibility = Visibility.Visible;
            m_bCancelProtocol = false;
            string strPhoneNumber = string.Empty;
            // Country code from the button text with leading spaces and '+' removed, e.g. "+44"
            // gives "44".
            string strMobileLocation = butSelectLocation.Content.ToString().TrimStart(new char[] { ' ', '+' });
            if (!string.IsNullOrEmpty(strMobileLocation))
            {
                // Codes other than 86 are sent in international form: "44" and "12345" give
                // "004412345"; for 86 the bare number is sent. With an empty code the number stays
                // an empty string.
                if (strMobileLocation != "86")
                {
                    strPhoneNumber = "00" + strMobileLocation + txtPhoneNumber.Text;
                }
                else
                {
                    strPhoneNumber = txtPhoneNumber.Text;
                }
            }
            m_proLogon = new LogonProtocol(strPhoneNumber,
                                           pwdPassword.Password,
                                           Convert.ToInt32(VariableParam.m_LocationLanguage),
                                           this.proLogonRespCallback);
            // The reply arrives in proLogonRespCallback.
            m_proLogon.ProtocolRun();
        }

        /// <summary>
        /// Handles the logon reply. Every branch changes the UI only through Dispatcher.BeginInvoke
        /// and hides the overlay there. Checks run in order: cancelled, then transport error, then
        /// result codes. Any case not matched, including a null reply, ends in the protocol-fault
        /// message at the bottom.
        /// </summary>
        private void proLogonRespCallback(Logon_Response respContent, Exception ex, string svrResponse)
        {
            if (m_bCancelProtocol)
            {
                this.Dispatcher.BeginInvoke(() =>
                {
                    progressOverlay.Visibility = Visibility.Collapsed;
                });
                return;
            }
            if (ex != null)
            {
                this.Dispatcher.BeginInvoke(() =>
                {
                    progressOverlay.Visibility = Visibility.Collapsed;
                    MessageBox.Show(Language.WEIBOBING_MSG_NET_ERROR, Language.MSGBOX_WND_MSGINFO, System.Windows.MessageBoxButton.OK);
                });
                return;
            }
            if (respContent != null)
            {
                // Top-level code 0 means the request was handled; the register-info code then says
                // whether the number is registered (1) or not (0). Any other register-info code
                // falls through to the protocol-fault message.
                if (respContent._ResualtCode == 0)  //返回逻辑成功
                {
                    if (respContent._logonValue._registerInfo._ResualtCode == 1)
                    {
                        this.Dispatcher.BeginInvoke(() =>
                        {

                            // Looks up the saved user by the typed number alone, without the
                            // country code.
                            UserInfo userInfo = GlobalConfigInstance.LogonUserInfo.GetUserInfo(txtPhoneNumber.Text);
                            if (userInfo == null)
                            {
                                userInfo = new UserInfo();
                                userInfo.UserWeiboBindStatus = WeiBoBindStatus.NotBinding; //设置为用户默认未绑定
                                userInfo.GuidSprits = GuidSpritsStatus.NoGuidShow;
                                userInfo.UserName = txtPhoneNumber.Text;
                                // Stores the typed password after AESCryptology.Encrypt with the
                                // device GUID, not the plain text.
                                userInfo.Password = AESCryptology.Encrypt(pwdPassword.Password, HelperDevice.GetDeviceGUID());
                                userInfo.AutoLogon = true;
                                userInfo.LogonStatus = true;
                                userInfo.PushNotifySwitch = PushNotifyStatus.Toast;

                                string strMobileLocation = butSelectLocation.Content.ToString().TrimStart(new char[] { ' ', '+' });
                                if (string.IsNullOrEmpty(strMobileLocation))
                                {
                                    // With no country code the stored location defaults to "0086";
                                    // otherwise "+44" is stored as "0044".
                                    userInfo.Location = "0086";
                                }
                                else
                                {
                                    userInfo.Location = "00" + strMobileLocation;
                                }

                                GlobalConfigInstance.LogonUserInfo.AddNewUserInfo(userInfo);
                            }
                            else
                            {
                                // Encrypts the typed password the same way and compares it with
                                // the stored value, rewriting the record only when they differ.
                                string encryptPassword = AESCryptology.Encrypt(pwdPassword.Password, HelperDevice.GetDeviceGUID());
                                if (encryptPassword != userInfo.Password)
                                {
                                    GlobalConfigInstance.LogonUserInfo.ChangerUserPassword(userInfo.UserName, encryptPassword);
                                }
                                userInfo.LogonStatus = true;
                                GlobalConfigInstance.LogonUserInfo.SetUserAutoLogo(userInfo.UserName, true);
                            }

                            // Publishes the session: current user, user name, the reply's
                            // _certigierID, and the long-link server end point parsed from the
                            // reply's address.
                            GlobalConfigInstance.LogonUserInfo.CurrentUserInfo = userInfo;
                            VariableParam.m_LogonUser = userInfo.UserName;
                            VariableParam.m_CertigierID = respContent._logonValue._registerInfo._certigierID;

                            VariableParam.m_LongLinkServer = HelperMisc.GetIPEndPoint(respContent._logonValue._registerInfo._longLinkAddress);

                            progressOverlay.Visibility = Visibility.Collapsed;

                            this.NavigationService.Navigate(new Uri("/MainPage.xaml?Logon=true", UriKind.Relative));
                        });
                        return;
                    }
                    else if (respContent._logonValue._registerInfo._ResualtCode == 0)
                    {
                        this.Dispatcher.BeginInvoke(() =>
                        {
                            progressOverlay.Visibility = Visibility.Collapsed;
                            MessageBox.Show(Language.INFO_TIP_MSG_NOREGISTER,
                                            Language.MSGBOX_WND_MSGINFO,
                                            System.Windows.MessageBoxButton.OK);
                        });
                        return;
                    }

                }
                else if (respContent._ResualtCode == 1)
                {
                    this.Dispatcher.BeginInvoke(() =>
                    {
                        progressOverlay.Visibility = Visibility.Collapsed;
                        MessageBox.Show(Language.INFO_TIP_MSG_NOREGISTER,
                                        Language.MSGBOX_WND_MSGINFO,
                                        System.Windows.MessageBoxButton.OK);
                    });
                    return;
                }
                else if (respContent._ResualtCode == 2)
                {
                    this.Dispatcher.BeginInvoke(() =>
                    {
                        progressOverlay.Visibility = Visibility.Collapsed;
                        MessageBox.Show(Language.ERR_TIP_MSG_PASSWORDERROR,
                                        Language.MSGBOX_WND_MSGERROR,
                                        System.Windows.MessageBoxButton.OK);
                    });
                    return;
                }
            }

            this.Dispatcher.BeginInvoke(() =>
            {
                progressOverlay.Visibility = Visibility.Collapsed;
                MessageBox.Show(Language.ERR_TIPMSG_PROTOCOLFAULT, Language.MSGBOX_WND_MSGERROR, System.Windows.MessageBoxButton.OK);
            });
        }

        /// <summary>
        /// The default back action is always cancelled. While the overlay is visible, back only
        /// dismisses it and the page stays; if the logon is still busy, it is also marked cancelled
        /// so its reply is ignored. Otherwise the page goes to MainPage with Abort=true.
        /// </summary>
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            e.Cancel = true;
            if (progressOverlay.Visibility == Visibility.Visible)
            {
                if (m_proLogon != null
                   && m_proLogon.IsProtocolBusy())
                {
                    m_bCancelProtocol = true;
                }
                progressOverlay.Visibility = Visibility.Collapsed;
                return;
            }
            Uri uri = new Uri("/MainPage.xaml?Abort=true", UriKind.Relative);
            this.NavigationService.Navigate(uri);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            GC.Collect();
            // Pre-fills the number and location from the query string. The location gets a '+'
            // prefix, which the logon and register handlers strip again.
            if (this.NavigationContext.QueryString.ContainsKey("PhoneNumber"))
            {
                txtPhoneNumber.Text = this.NavigationContext.QueryString["PhoneNumber"];
            }
            if (this.NavigationContext.QueryString.ContainsKey("SelectLocation"))
            {
                butSelectLocation.Content = "+" + this.NavigationContext.QueryString["SelectLocation"];
            }
        }

        private void butForgotPassword_Click(object sender, RoutedEventArgs e)
        {
            // Passes the number on to the password-recovery page only when it is a valid phone
            // number; otherwise that page opens with no number.
            if (RegexFormat.IsPhoneNumber(txtPhoneNumber.Text, true))
            {
                this.NavigationService.Navigate(new Uri("/Views/GetPwdBackPage.xaml?PhoneNumber=" + txtPhoneNumber.Text, UriKind.Relative));
            }
            else
            {
                this.NavigationService.Navigate(new Uri("/Views/GetPwdBackPage.xaml", UriKind.Relative));
            }
        }

        private void pwdPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Logon is enabled only when both the number and the password pass their checks. This
            // handler and the text-changed handler keep the button in step whichever field
            // changes.
            butLogon.IsEnabled = IsVaildPhoneNumber() && RegexFormat.IsVauledPassword(pwdPassword.Password);
        }

        private bool IsVaildPhoneNumber()
        {
            // Checks the full number with the button's prefix, e.g. "+86" followed by the typed
            // digits.
            string strFullPhoneNumber = butSelectLocation.Content.ToString() + txtPhoneNumber.Text;
            bool bValidPhoneNumber = RegexFormat.IsPhoneNumber(strFullPhoneNumber, true);

            string strMobileLocation = RegexFormat.RemoveUnNumberChars(butSelectLocation.Content.ToString());
            // For codes starting with 86, the typed number also counts as valid if
            // RegexFormat.IsChineseTelephone accepts it on its own.
            if (strMobileLocation.StartsWith("86"))
            {
                bValidPhoneNumber = bValidPhoneNumber || RegexFormat.IsChineseTelephone(txtPhoneNumber.Text);
            }
            return bValidPhoneNumber;
        }

        private void txtPhoneNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            bool bValidPhoneNumber = IsVaildPhoneNumber();
            butLogon.IsEnabled = bValidPhoneNumber && RegexFormat.IsVauledPassword(pwdPassword.Password);

            // Password entry and password recovery stay disabled until the number is valid.
            if (bValidPhoneNumber)
            {
                pwdPassword.IsEnabled = true;
                butForgotPassword.IsEnabled = true;
            }
            else
            {
                pwdPassword.IsEnabled = false;
                butForgotPassword.IsEnabled = false;
            }
        }

        private void butRegister_Click(object sender, RoutedEventArgs e)
        {
            progressOverlay.Visibility = Visibility.Visible;
            string strMobileLocation = butSelectLocation.Content.ToString().TrimStart(new char[] { ' ', '+' });
            // Builds the number the same way as logon, except that an empty code gives "00" plus
            // the number instead of an empty string.
            string strPhoneNumber = (strMobileLocation != "86") ? "00" + strMobileLocation + txtPhoneNumber.Text : txtPhoneNumber.Text;
            // The reply is handled on the dispatcher, and the overlay is hidden in every case.
            // Only a reply with code 0 and no error opens the verification page, which gets the
            // typed number and the bare code as separate query values. A transport error shows the
            // network message; anything else shows the protocol-fault message.
            new GetVerifyCodeProtocol(strPhoneNumber, Convert.ToInt32(VariableParam.m_LocationLanguage), (respContent, ex, svrResponse) => this.Dispatcher.BeginInvoke(() =>
            {
                progressOverlay.Visibility = Visibility.Collapsed;
                if (ex == null && respContent != null && respContent._ResualtCode == 0)
                    this.NavigationService.Navigate(new Uri("/VerifyCodePage.xaml?PhoneNumber=" + txtPhoneNumber.Text + "&Location=" + strMobileLocation, UriKind.Relative));
                else
                    MessageBox.Show(ex != null ? Language.WEIBOBING_MSG_NET_ERROR : Language.ERR_TIPMSG_PROTOCOLFAULT, Language.MSGBOX_WND_MSGERROR, System.Windows.MessageBoxButton.OK);
            })).ProtocolRun();
        }

        private void butSelectLocation_Click(object sender, RoutedEventArgs e)
        {
            // Tells the location page, through the ParentPage query value, which page to return
            // to.
            this.NavigationService.Navigate(new Uri("/Views/SelectionLocationPage.xaml?ParentPage=/Views/LogonPage.xaml", UriKind.Relative));
        }
    }
}
