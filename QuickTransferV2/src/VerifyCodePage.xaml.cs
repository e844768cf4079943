/*
 * Runs the SMS verification step of registration. The page takes a phone number and an optional
 * country code from the query string, lets the user type the code, and checks it with
 * VerifyCodeProtocol; on success it opens the password page with the same number and location. A
 * one-second DispatcherTimer counts down from the configured period and enables the resend button
 * at zero, and each resend runs GetVerifyCodeProtocol and restarts the countdown. Both protocol
 * callbacks do all UI work through Dispatcher.BeginInvoke. A cancel flag set by the back key makes
 * a late response only hide the progress overlay.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Windows.Navigation;
using QuickTransferLibV2.Models;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Protocol;
using System.Windows.Threading;
using QuickTransferLibV2.Misc;

namespace QuickTransferV2
{
    public partial class VerifyCodePage : PhoneApplicationPage
    {
        /// <summary>
        /// Both protocol objects are kept so that OnBackKeyPress can ask whether either request is
        /// still busy.
        /// </summary>
        private GetVerifyCodeProtocol m_proGetVerifyCode = null;
        private VerifyCodeProtocol m_proVerifyCode = null;
        /// <summary>
        /// Reset to false before each new request and set to true only by the back key while the
        /// overlay is shown; both callbacks test it before acting on the response.
        /// </summary>
        private bool m_bCancelProtocol = false;     //取消当前请求

        /// <summary>
        /// Created once per page; BuildApplicationBar adds it disabled, and typing a code that
        /// passes RegexFormat.IsVerifyCode enables it.
        /// </summary>
        private Microsoft.Phone.Shell.ApplicationBarIconButton m_AppBarNext = new Microsoft.Phone.Shell.ApplicationBarIconButton(new Uri("/icons/appbar.next.rest.png", UriKind.Relative));

        private string m_RegPhoneNumber = string.Empty;     //验证的手机号码
        /// <summary>
        /// Both fields start from the same configured period: m_GetCodePeriod is the value the
        /// countdown resets to, and m_CurrentPeriod is the value decremented on each tick.
        /// </summary>
        private int m_GetCodePeriod = GlobalConfigInstance.AdminConfigViewModel.AllAdminConfigInfo.VerifyCodePeriod;   //设定可发送验证码倒计时
        private int m_CurrentPeriod = GlobalConfigInstance.AdminConfigViewModel.AllAdminConfigInfo.VerifyCodePeriod;    //当前可发送验证码倒计时
        private DispatcherTimer m_CounterTimer = new DispatcherTimer();     //定时器

        /// <summary>
        /// Stays "86" when no Location query arrives, so the number is then sent without a prefix;
        /// OnNavigatedTo stores any given value with '+' and spaces stripped.
        /// </summary>
        private string m_LocationCode = "86";       //带有+的国家电话区号

        public VerifyCodePage()
        {
            InitializeComponent();

            // The timer is only configured here; it starts counting once OnNavigatedTo or the
            // resend button calls Start.
            m_CounterTimer.Interval = TimeSpan.FromSeconds(1);
            m_CounterTimer.Tick += new EventHandler(OnCounterTimer);

            BuildApplicationBar();
            //显示设置信息
            labTipCode.Text = String.Format(LanguagePackage.Language.VERCODE_WND_TIP_CONTENT, GlobalConfigInstance.AdminConfigViewModel.AllAdminConfigInfo.VerifyCodeLength);
            // Until the first tick, the label shows the full configured period.
            labTipResendCode.Text = String.Format(LanguagePackage.Language.VERCODE_WND_TIP_RESENDVERIFYCODE, m_CurrentPeriod);
        }

        /// <summary>
        /// Counts down once per tick and stops one tick after reaching zero. With a period of 60,
        /// sixty ticks take the label from 60 to 0, and the sixty-first tick stops the timer,
        /// enables resend and resets the label to 60.
        /// </summary>
        private void OnCounterTimer(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;

            //处理定时器
            if (m_CurrentPeriod > 0)
            {
                //调整倒计时
                --m_CurrentPeriod;
            }
            else
            {
                // Stopping here, together with the reset below, makes the next Start from the
                // resend button begin a full countdown again.
                timer.Stop();
                //允许重发验证
                butResendCode.IsEnabled = true;
                //还原参数
                m_CurrentPeriod = m_GetCodePeriod;
            }

            // Runs on every tick, including the stopping tick, so the label shows the reset period
            // once resend becomes available.
            labTipResendCode.Text = String.Format(LanguagePackage.Language.VERCODE_WND_TIP_RESENDVERIFYCODE, m_CurrentPeriod);
        }

        

        /// <summary>
        /// Called once from the constructor, so the Click handler below is attached only once for
        /// each page instance.
        /// </summary>
        private void BuildApplicationBar()
        {
            
            ApplicationBar = new Microsoft.Phone.Shell.ApplicationBar();
            ApplicationBar.BackgroundColor = Color.FromArgb(255, 20, 20, 20);
            ApplicationBar.ForegroundColor = Colors.White;

            m_AppBarNext.IsEnabled = false;
            m_AppBarNext.Text = LanguagePackage.Language.APPBAR_BUT_NEXT;
            ApplicationBar.Buttons.Add(m_AppBarNext);
            m_AppBarNext.Click += new EventHandler(appBarNext_Click);
        }

        private void appBarNext_Click(object sender, EventArgs e)
        {
            // The overlay marks a request in flight, and the back key uses it. The next button
            // stays disabled until proVerifyCodeRespCallback enables it, so the code cannot be
            // submitted twice.
            progressOverlay.Visibility = Visibility.Visible;
            m_bCancelProtocol = false;
            m_AppBarNext.IsEnabled = false;

            // If the Location query was only '+' or spaces, m_LocationCode is empty, and
            // PhoneNumber stays empty and is sent as an empty string.
            string PhoneNumber = string.Empty;
            // Without a Location in the query the code is 86, as the label shows. Country code 86
            // sends the bare number, and any other code gets a "00" international prefix. For
            // example, location "44" and number "7700900123" become "00447700900123".
            if (!string.IsNullOrEmpty(m_LocationCode))
            {
                if (m_LocationCode != "86")
                {
                    PhoneNumber = "00" + m_LocationCode + m_RegPhoneNumber;
                }
                else
                {
                    PhoneNumber = m_RegPhoneNumber;
                }
            }

            

            // Sends the text exactly as typed; the result arrives in proVerifyCodeRespCallback.
            m_proVerifyCode = new VerifyCodeProtocol(PhoneNumber, txtVerifyCode.Text, proVerifyCodeRespCallback);
            m_proVerifyCode.ProtocolRun();
        }


        /// <summary>
        /// Reads PhoneNumber before Location because the Location branch rewrites the label using
        /// m_RegPhoneNumber. For example, Location "+44 " becomes "44" and the label shows "(+44)"
        /// before the number; with no Location, the label keeps the PHONE_LOCATION_ZHCN prefix.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            GC.Collect();

            if (NavigationContext.QueryString.ContainsKey("PhoneNumber"))
            {
                m_RegPhoneNumber = NavigationContext.QueryString["PhoneNumber"];
                labTipPhoneNumber.Text = String.Format(LanguagePackage.Language.VERCODE_WND_TIP_PHONE, LanguagePackage.Language.PHONE_LOCATION_ZHCN + m_RegPhoneNumber);

                // The countdown starts on arrival, and only its zero tick enables the resend
                // button.
                m_CounterTimer.Start();
            }
            if (NavigationContext.QueryString.ContainsKey("Location"))
            {
                // Trim removes only leading and trailing '+' and space characters.
                m_LocationCode = NavigationContext.QueryString["Location"].Trim(new char[] { '+', ' ' });
                string location = string.Empty;
                if (!string.IsNullOrEmpty(m_LocationCode))
                {
                    location = "(+" + m_LocationCode + ")";
                }
                labTipPhoneNumber.Text = String.Format(LanguagePackage.Language.VERCODE_WND_TIP_PHONE, location + m_RegPhoneNumber);
            }
        }

        /// <summary>
        /// Disables the tapped button and restarts the countdown, then builds the number the same
        /// way appBarNext_Click does, so "86" is sent bare and any other code gets the "00" prefix.
        /// </summary>
        private void butResendCode_Click(object sender, RoutedEventArgs e)
        {
            Button but = sender as Button;
            if (but != null)
            {
                but.IsEnabled = false;
                m_CounterTimer.Start();
            }
            
            progressOverlay.Visibility = Visibility.Visible;
            m_bCancelProtocol = false;
            m_AppBarNext.IsEnabled = false;

            string PhoneNumber = string.Empty;
            if (!string.IsNullOrEmpty(m_LocationCode))
            {
                if (m_LocationCode != "86")
                {
                    PhoneNumber = "00" + m_LocationCode + m_RegPhoneNumber;
                }
                else
                {
                    PhoneNumber = m_RegPhoneNumber;
                }
            }

            // The app's location language is converted to an int and sent with the number; the
            // result arrives in proGetVerifyCodeRespCallback.
            m_proGetVerifyCode = new GetVerifyCodeProtocol(PhoneNumber, Convert.ToInt32(VariableParam.m_LocationLanguage), proGetVerifyCodeRespCallback);
            m_proGetVerifyCode.ProtocolRun();
        }

        /// <summary>
        /// Checks run in order: cancel flag, exception, then result code. Code 0 opens
        /// SetPasswordPage, code 1 reports a wrong code, and a null response or any other code
        /// reports a protocol fault. Every path hides the overlay.
        /// </summary>
        private void proVerifyCodeRespCallback(VerifyCode_Response respContent, Exception ex, string svrResponse)
        {
            Dispatcher.BeginInvoke(() =>
            {
                // Enabled on every outcome, including cancel and failure, so the user can submit
                // again.
                m_AppBarNext.IsEnabled = true;

            });

            if (m_bCancelProtocol)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    progressOverlay.Visibility = Visibility.Collapsed;
                });
                return;
            }

            //检测网络异常
            if (ex != null)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    progressOverlay.Visibility = Visibility.Collapsed;
                    //告知网络异常
                    MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_NET_ERROR, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);

                });
                return;
            }

            if (respContent != null)
            {
                if (respContent._ResualtCode == 0)
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        progressOverlay.Visibility = Visibility.Collapsed;
                        // Passes the bare number and the stripped country code, not the
                        // "00"-prefixed string sent to the server.
                        NavigationService.Navigate(new Uri("/Views/SetPasswordPage.xaml?PhoneNumber=" + m_RegPhoneNumber + "&Location=" + m_LocationCode, UriKind.Relative));
                    });
                    return;
                }
                else if (respContent._ResualtCode == 1)
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        progressOverlay.Visibility = Visibility.Collapsed;
                        MessageBox.Show(LanguagePackage.Language.ERR_TIPMSG_BADVERIFYCODE, LanguagePackage.Language.MSGBOX_WND_MSGERROR, MessageBoxButton.OK);
                    });
                    return;
                }
            }

            //其他问题
            Dispatcher.BeginInvoke(() =>
            {
                progressOverlay.Visibility = Visibility.Collapsed;
                MessageBox.Show(LanguagePackage.Language.ERR_TIPMSG_PROTOCOLFAULT, LanguagePackage.Language.MSGBOX_WND_MSGERROR, MessageBoxButton.OK);

            });
        }

        /// <summary>
        /// Same order as proVerifyCodeRespCallback. Code 0 only hides the overlay, 1 reports a
        /// resend failure, 2 shows the too-many-codes notice, and anything else reports a protocol
        /// fault.
        /// </summary>
        private void proGetVerifyCodeRespCallback(GetVerifyCode_Response respContent, Exception ex, string svrResponse)
        {
            Dispatcher.BeginInvoke(() =>
            {
                // Here the next button follows the typed text instead of being forced on, because
                // a resend does not validate the code.
                m_AppBarNext.IsEnabled = RegexFormat.IsVerifyCode(txtVerifyCode.Text);
                
            });

            if (m_bCancelProtocol)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    progressOverlay.Visibility = Visibility.Collapsed;
                });
                return;
            }


            //检测网络异常
            if (ex != null)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    progressOverlay.Visibility = Visibility.Collapsed;
                    //告知网络异常
                    MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_NET_ERROR, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                    
                });
                return;
            }

            if (respContent != null)
            {
                if (respContent._ResualtCode == 0)
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        progressOverlay.Visibility = Visibility.Collapsed;
                    });
                    return;
                }
                else if (respContent._ResualtCode == 1)
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        progressOverlay.Visibility = Visibility.Collapsed;
                        MessageBox.Show(LanguagePackage.Language.ERR_TIPMSG_RESENDVIRIFYCODE, LanguagePackage.Language.MSGBOX_WND_MSGERROR, MessageBoxButton.OK);
                    });
                    return;
                }
                else if (respContent._ResualtCode == 2)
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        progressOverlay.Visibility = Visibility.Collapsed;
                        MessageBox.Show(LanguagePackage.Language.ERR_TIPMSG_MOREVERIFYCODE, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                    });
                    return;
                }
            }

            //其他问题
            Dispatcher.BeginInvoke(() =>
            {
                progressOverlay.Visibility = Visibility.Collapsed;
                MessageBox.Show(LanguagePackage.Language.ERR_TIPMSG_PROTOCOLFAULT, LanguagePackage.Language.MSGBOX_WND_MSGERROR, MessageBoxButton.OK);

            });
        }

        /// <summary>
        /// The default back action is always cancelled. While a request shows the overlay, the
        /// first press only hides it and marks any busy request as cancelled; otherwise the page
        /// goes to MainPage with Abort=true.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;

            // Either protocol may be running, because the next button and the resend button each
            // show the same overlay.
            if (progressOverlay.Visibility == Visibility.Visible)
            {
                //取消协议
                if (m_proGetVerifyCode != null && m_proGetVerifyCode.IsProtocolBusy())
                {
                    m_bCancelProtocol = true;
                }
                if (m_proVerifyCode != null && m_proVerifyCode.IsProtocolBusy())
                {
                    m_bCancelProtocol = true;
                }

                progressOverlay.Visibility = Visibility.Collapsed;
                return;
            }

            Uri uri = new Uri("/MainPage.xaml?Abort=true", UriKind.Relative);
            this.NavigationService.Navigate(uri);
        }

        private void txtVerifyCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every edit, so clearing or changing the text disables the button again.
            m_AppBarNext.IsEnabled = RegexFormat.IsVerifyCode(txtVerifyCode.Text);
        }
    }
}
