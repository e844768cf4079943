/*
 * Lets the user type feedback text and send it through FeedbackProtocol together with
 * VariableParam.m_CertigierID. Typing enables the commit button on the application bar. A request
 * disables it and shows a progress overlay. The response callback restores both, then reports a
 * network error, a protocol fault or success, and on success goes to the settings page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Protocol;

namespace QuickTransferV2
{
    public partial class FeedbackPage : PhoneApplicationPage
    {
        private ApplicationBarIconButton m_AppBarCommit = new ApplicationBarIconButton(new Uri("/icons/appbar.check.rest.png", UriKind.Relative));
        public FeedbackPage()
        {
            InitializeComponent();
            BuildApplicationBar();
        }

        private void BuildApplicationBar()
        {
            ApplicationBar = new ApplicationBar();
            ApplicationBar.BackgroundColor = System.Windows.Media.Color.FromArgb(255, 20, 20, 20);
            ApplicationBar.ForegroundColor = Colors.White;

            // Starts disabled; txtFeedback_TextChanged enables it once the box holds at least one
            // character.
            m_AppBarCommit.IsEnabled = false;
            m_AppBarCommit.Text = LanguagePackage.Language.APPBAR_BUT_COMMIT;
            ApplicationBar.Buttons.Add(m_AppBarCommit);

            m_AppBarCommit.Click += new EventHandler(appBarCommit_Click);
        }

        private QuickTransferLibV2.Protocol.FeedbackProtocol m_proFeedBack;
        private void appBarCommit_Click(object sender, EventArgs e)
        {
            // The overlay and the disabled button keep a second commit from starting while this
            // request is in flight.
            progressOverlay.Visibility = Visibility.Visible;
            m_bCancelProtocol = false;
            m_AppBarCommit.IsEnabled = false;

            m_proFeedBack = new FeedbackProtocol(VariableParam.m_CertigierID, txtFeedback.Text, proFeedbackRespCallback);
            m_proFeedBack.ProtocolRun();
        }

        bool m_bCancelProtocol = false;
        /// <summary>
        /// Every UI change is queued through Dispatcher.BeginInvoke so it runs on the page's UI
        /// thread, whichever thread invokes this callback.
        /// </summary>
        private void proFeedbackRespCallback(Feedback_Response respContent, Exception ex, string svrResponse)
        {
            Dispatcher.BeginInvoke(() =>
            {
                progressOverlay.Visibility = Visibility.Collapsed;
                m_AppBarCommit.IsEnabled = true;
            });
            if (m_bCancelProtocol)
                return;
            if (null != ex)
            {
                Dispatcher.BeginInvoke(() => { MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_NET_ERROR, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK); });
                return;
            }
            // Success needs a non-null response whose _ResualtCode is 0; a null response or any
            // other code shows the protocol fault message instead.
            if (null != respContent && respContent._ResualtCode == 0)
            {
                Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show(LanguagePackage.Language.FEEDBACK_WND_TIP_OK, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                    // MessageBox.Show blocks until it is dismissed, so navigation to the settings
                    // page happens only after the user closes the message.
                    NavigationService.Navigate(new Uri("/Views/SettingPage.xaml", UriKind.Relative));
                });
            }
            else
                Dispatcher.BeginInvoke(() => { MessageBox.Show(LanguagePackage.Language.ERR_TIPMSG_PROTOCOLFAULT, LanguagePackage.Language.MSGBOX_WND_MSGERROR, MessageBoxButton.OK); });
        }

        private void txtFeedback_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtFeedback.Text.Length > 0)
                m_AppBarCommit.IsEnabled = true;
            else
                m_AppBarCommit.IsEnabled = false;
        }
    }
}
