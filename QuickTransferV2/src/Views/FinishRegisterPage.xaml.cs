/*
 * Completes sign-up by logging on with the phone number and password handed over in the navigation
 * query, then stores the new account as the current user and opens the main page. OnNavigatedTo
 * fills the fields and the location code, butLogon_Click builds the number and starts a
 * LogonProtocol, and proLogonRespCallback turns the response into a result. Every UI change in the
 * callback is queued through the Dispatcher. The back key and the callback share
 * m_bCancelProtocol: a back press during logon hides the overlay, and the response that comes back
 * later is dropped.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using LanguagePackage;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Cryptology;
using QuickTransferLibV2.Database;
using QuickTransferLibV2.Misc;
using QuickTransferLibV2.Protocol;

namespace QuickTransferV2
{
    public partial class FinishRegisterPage : PhoneApplicationPage
    {
        private string m_RegPhoneNumber = string.Empty;
        private string m_RegPassword = string.Empty;
        /// <summary>
        /// Default dialling code, kept when the query carries no Location.
        /// </summary>
        private string m_LocationCode = "86";
        /// <summary>
        /// Set by the back key while a logon is busy and cleared on each new click; the callback
        /// checks it first and then discards the response.
        /// </summary>
        private bool m_bCancelProtocol = false;
        /// <summary>
        /// Latest logon started by the button, kept so the back key can ask whether it is still
        /// busy.
        /// </summary>
        private LogonProtocol m_proLogon = null;

        public FinishRegisterPage()
        {
            InitializeComponent();
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // The back key never takes its default action: the first press only closes the
            // progress overlay, and a press with no overlay goes to MainPage with Abort=true.
            e.Cancel = true;

            if (progressOverlay.Visibility == Visibility.Visible)
            {
                // The running protocol is not stopped here; only its response is ignored when it
                // arrives.
                if (m_proLogon != null && m_proLogon.IsProtocolBusy())
                {
                    m_bCancelProtocol = true;
                }
                progressOverlay.Visibility = Visibility.Collapsed;
            }
            else
            {
                Uri uri = new Uri("/MainPage.xaml?Abort=true", UriKind.Relative);
                NavigationService.Navigate(uri);
            }
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            GC.Collect();

            if (NavigationContext.QueryString.ContainsKey("PhoneNumber"))
            {
                m_RegPhoneNumber = NavigationContext.QueryString["PhoneNumber"];
                txtPhoneNumber.Text = m_RegPhoneNumber;
            }
            if (NavigationContext.QueryString.ContainsKey("Password"))
            {
                m_RegPassword = NavigationContext.QueryString["Password"];
                pwdPassword.Password = m_RegPassword;
            }
            if (NavigationContext.QueryString.ContainsKey("Location"))
            {
                // Strips leading and trailing '+' and spaces, e.g. "+44 " becomes "44", so the
                // code can later be prefixed with "00".
                m_LocationCode = NavigationContext.QueryString["Location"].Trim(new char[]{'+', ' '});
            }
        }

        private void butLogon_Click(object sender, RoutedEventArgs e)
        {
            progressOverlay.Visibility = Visibility.Visible;
            m_bCancelProtocol = false;

            string strPhoneNumber = string.Empty;
            if (!string.IsNullOrEmpty(m_LocationCode))
            {
                // Code 86 (also without a Location in the query) sends the bare number; any other
                // code gets an international prefix, e.g. location 44 with 7700900123 gives
                // 00447700900123.
                if (m_LocationCode != "86")
                {
                    strPhoneNumber = "00" + m_LocationCode + m_RegPhoneNumber;
                }
                else
                {
                    strPhoneNumber = m_RegPhoneNumber;
                }
            }
            // The protocol gets the built number, the stored password, the language setting as an
            // int and proLogonRespCallback for the result.
            m_proLogon = new LogonProtocol(strPhoneNumber, m_RegPassword, Convert.ToInt32(VariableParam.m_LocationLanguage), proLogonRespCallback);
            m_proLogon.ProtocolRun();
        }

        /// <summary>
        /// Checks in this order: cancel flag, exception, then result codes. Top code 0 with
        /// register code 1 signs the user in; top code 0 with register code 0, or top code 1, shows
        /// not registered; top code 2 shows a password error. A null response or any other code
        /// pair falls through to the protocol fault message at the end.
        /// </summary>
        private void proLogonRespCallback(Logon_Response respContent, System.Exception ex, string svrResponse)
        {            
            // Because cancellation is checked before the exception, a logon that the user
            // cancelled shows no network error even if it failed.
            if (m_bCancelProtocol)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    progressOverlay.Visibility = Visibility.Collapsed;
                });
                return;
            }

            if (ex != null)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    progressOverlay.Visibility = Visibility.Collapsed;
                    MessageBox.Show(Language.WEIBOBING_MSG_NET_ERROR, Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                });
                return;
            }

            if (respContent != null)
            {
                if (respContent._ResualtCode == 0)
                {
                    if (respContent._logonValue._registerInfo._ResualtCode == 1)
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            UserInfo objUser = new UserInfo();
                            objUser.UserWeiboBindStatus = WeiBoBindStatus.NotBinding;
                            objUser.GuidSprits = GuidSpritsStatus.NoGuidShow;
                            objUser.GuidSprits = GuidSpritsStatus.NoGuidShow;
                            objUser.UserName = txtPhoneNumber.Text;
                            // The password is stored encrypted with AESCryptology, using the
                            // device GUID.
                            objUser.Password = AESCryptology.Encrypt(pwdPassword.Password, HelperDevice.GetDeviceGUID());
                            objUser.AutoLogon = true;
                            objUser.LogonStatus = true;
                            // New accounts start with toast pushes on, so PushNotifyPage shows its
                            // switch checked.
                            objUser.PushNotifySwitch = PushNotifyStatus.Toast;
                            // Location is stored with a "00" prefix, e.g. code 86 gives "0086"; an
                            // empty code falls back to "0086".
                            if (string.IsNullOrEmpty(m_LocationCode))
                            {
                                objUser.Location = "0086";
                            }
                            else
                            {
                                objUser.Location = "00" + m_LocationCode;
                            }

                            // The account is added to the stored users and made current;
                            // CurrentUserInfo is the object that PushNotifyPage later reads and
                            // changes.
                            GlobalConfigInstance.LogonUserInfo.AddNewUserInfo(objUser);
                            GlobalConfigInstance.LogonUserInfo.CurrentUserInfo = objUser;
                            VariableParam.m_LogonUser = objUser.UserName;       // 把用户名字放入公共静态类中
                            VariableParam.m_CertigierID = respContent._logonValue._registerInfo._certigierID;  
                            VariableParam.m_LongLinkServer = HelperMisc.GetIPEndPoint(respContent._logonValue._registerInfo._longLinkAddress);      // 从登录响应获取长连接的服务器地址

                            // 修改页面状态，并直接登录对应的界面。
                            progressOverlay.Visibility = Visibility.Collapsed;
                            // Navigates forward to MainPage with flags for the logged-on state and
                            // the first-run guide.
                            NavigationService.Navigate(new Uri("/MainPage.xaml?Logon=true&FirstGuid=true", UriKind.Relative));
                        });
                        return;
                    }
                    else if (respContent._logonValue._registerInfo._ResualtCode == 0)
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            progressOverlay.Visibility = Visibility.Collapsed;
                            MessageBox.Show(Language.INFO_TIP_MSG_NOREGISTER, Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                        });
                        return;
                    }
                }
                else
                {
                    if (respContent._ResualtCode == 1)
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            progressOverlay.Visibility = Visibility.Collapsed;
                            MessageBox.Show(Language.INFO_TIP_MSG_NOREGISTER, Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                        });
                        return;
                    }
                    else if (respContent._ResualtCode == 2)
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            progressOverlay.Visibility = Visibility.Collapsed;
                            MessageBox.Show(Language.ERR_TIP_MSG_PASSWORDERROR, Language.MSGBOX_WND_MSGERROR, MessageBoxButton.OK);
                        });
                        return;
                    }
                }
            }
            // Reached when the response is null or its codes match no branch above.
            Dispatcher.BeginInvoke(() =>
            {
                progressOverlay.Visibility = Visibility.Collapsed;
                MessageBox.Show(Language.ERR_TIPMSG_PROTOCOLFAULT, Language.MSGBOX_WND_MSGERROR, MessageBoxButton.OK);
            });
        }
    }
}
