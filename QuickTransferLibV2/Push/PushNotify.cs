/*
 * Opens or reuses the app's named HTTP notification channel and binds it to shell toasts, and the
 * second method undoes both. Each method looks the channel up by CHANNEL_NAME first, so a channel
 * already known to the phone is found and reused instead of being created again.
 */
using Microsoft.Phone.Notification;

namespace QuickTransferLibV2.Push
{
    /// <summary>
    /// The phone's toast push channel for the app.
    /// </summary>
    public static class PushNotify
    {
        #region Fields
        /// <summary>
        /// The only key both methods use to find the same channel; changing it leaves an existing
        /// channel under the old name.
        /// </summary>
        private const string CHANNEL_NAME = "QuickTransferToastChannel";
        #endregion

        #region Methods
        public static void RegisterPushNotifyServer()
        {
            HttpNotificationChannel channel = HttpNotificationChannel.Find(CHANNEL_NAME);
            if (channel == null)
            {
                channel = new HttpNotificationChannel(CHANNEL_NAME);
                // Open runs only for a channel created here, not for one returned by Find.
                channel.Open();
            }
            // Checked first so that calling registration again does not bind a second time.
            if (!channel.IsShellToastBound)
            {
                channel.BindToShellToast();
            }
        }

        public static void UnRegisterPushNotify()
        {
            HttpNotificationChannel channel = HttpNotificationChannel.Find(CHANNEL_NAME);
            if (channel != null)
            {
                if (channel.IsShellToastBound)
                {
                    // Unbound before Close, while the channel is still open.
                    channel.UnbindToShellToast();
                }
                channel.Close();
            }
        }
        #endregion
    }
}
