/*
 * Keeps IsNetworkAvailable in step with the system's network-availability events. Whenever the
 * network comes back, it makes LongLinkProcedure drop its current connection so that the link's
 * loop connects again.
 */
using System.Net.NetworkInformation;
using QuickTransferLibV2.Procedure;

namespace QuickTransferLibV2.Internet
{
    /// <summary>
    /// Follows the machine's network availability; when it comes back the long link reconnects at once.
    /// </summary>
    public static class NetStatusChangesMonitor
    {
        #region Fields
        private static bool m_Started;
        #endregion

        #region Properties
        public static bool IsNetworkAvailable { get; private set; } = true;
        #endregion

        #region Methods
        public static void StartNetStatusMonitor()
        {
            // Only the first call subscribes and later calls return here, so the handler is never
            // attached twice.
            if (m_Started)
            {
                return;
            }
            m_Started = true;
            // The current state is read first because the event only reports later changes.
            IsNetworkAvailable = NetworkInterface.GetIsNetworkAvailable();
            NetworkChange.NetworkAvailabilityChanged += (sender, e) =>
            {
                IsNetworkAvailable = e.IsAvailable;
                if (e.IsAvailable)
                {
                    LongLinkProcedure.Reconnect();
                }
            };
        }
        #endregion
    }
}
