// Stand-in for Microsoft.Phone.Notification.HttpNotificationChannel: a named push channel kept for this run only (there is no push service).
using System.Collections.Generic;

namespace Microsoft.Phone.Notification
{
    public sealed class HttpNotificationChannel
    {
        #region Fields

        private static Dictionary<string, HttpNotificationChannel> m_Channels = new Dictionary<string, HttpNotificationChannel>();
        private string m_ChannelName;

        #endregion

        #region Constructor

        public HttpNotificationChannel(string channelName)
        {
            m_ChannelName = channelName;
        }

        #endregion

        #region Properties

        public bool IsShellToastBound { get; private set; }

        #endregion

        #region Methods

        public static HttpNotificationChannel Find(string channelName)
        {
            lock (m_Channels)
            {
                HttpNotificationChannel channel;
                return m_Channels.TryGetValue(channelName, out channel) ? channel : null;
            }
        }

        /// <summary>
        /// Only records the channel for Find. No push service is contacted, so no channel URI or
        /// ChannelUriUpdated event ever follows.
        /// </summary>
        public void Open()
        {
            lock (m_Channels)
            {
                m_Channels[m_ChannelName] = this;
            }
        }

        public void BindToShellToast()
        {
            IsShellToastBound = true;
        }

        public void UnbindToShellToast()
        {
            IsShellToastBound = false;
        }

        public void Close()
        {
            lock (m_Channels)
            {
                m_Channels.Remove(m_ChannelName);
            }
            IsShellToastBound = false;
        }

        #endregion
    }
}
