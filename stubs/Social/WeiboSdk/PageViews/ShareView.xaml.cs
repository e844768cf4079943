// Stands in for the Sina Weibo SDK's share page: posts the pending SdkShare once shown.
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace WeiboSdk.PageViews
{
    public partial class ShareView : PhoneApplicationPage
    {
        #region Fields
        internal static SdkShare m_PendingShare;
        #endregion

        public ShareView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The post goes out after the navigation has finished, so the caller's Completed handler
        /// finds this page on top of the stack.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            SdkShare share = m_PendingShare;
            m_PendingShare = null;
            if (share != null)
            {
                labMessage.Text = share.Message;
                Deployment.Current.Dispatcher.BeginInvoke(() => share.Send());
            }
        }
    }
}
