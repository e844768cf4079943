/*
 * Shows and changes the toast push notification setting of the current user. The constructor sets
 * the switch from the stored flags. Turning the switch on saves the flag and then registers with
 * the push server. Turning it off saves the flag and unregisters straight away.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using LanguagePackage;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Push;

namespace QuickTransferV2
{
    public partial class PushNotifyPage : PhoneApplicationPage
    {
        public PushNotifyPage()
        {
            InitializeComponent();

            // Masks the user's flags down to the Toast bit; if the stored switch is null the
            // result is null, so the comparison below is false and the switch stays unchecked.
            PushNotifyStatus? nValue = GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.PushNotifySwitch & PushNotifyStatus.Toast;
            if (nValue > 0 && nValue != null)
            {
                switchToast.IsChecked = true;
            }
        }

        private void switchToast_Unchecked(object sender, RoutedEventArgs e)
        {
            GlobalConfigInstance.LogonUserInfo.SetUserPushNotify(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName, PushNotifyStatus.Toast, false);
            PushNotify.UnRegisterPushNotify();
        }

        private void switchToast_Checked(object sender, RoutedEventArgs e)
        {
            GlobalConfigInstance.LogonUserInfo.SetUserPushNotify(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName, PushNotifyStatus.Toast, true);

            // Registration is queued on the dispatcher, so it runs after this handler has returned
            // and the flag is already saved.
            Dispatcher.BeginInvoke(() =>
            {
                PushNotify.RegisterPushNotifyServer();
            });
        }
    }
}
