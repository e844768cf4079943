// Stands in for Silverlight's System.Windows.Threading.DispatcherTimer: ticks on the UI thread as the device pumps.
namespace System.Windows.Threading
{
    public class DispatcherTimer
    {
        #region Fields
        private TimeSpan m_Due;
        #endregion

        #region Properties
        /// <summary>
        /// Takes any value here; Silverlight's setter throws ArgumentOutOfRangeException for a
        /// negative interval.
        /// </summary>
        public TimeSpan Interval { get; set; }
        public bool IsEnabled { get; private set; }
        #endregion

        #region Events
        public event EventHandler Tick;
        #endregion

        #region Methods
        public void Start()
        {
            Dispatcher d = Dispatcher.Current;
            m_Due = d.Now + Interval;
            if (!IsEnabled)
            {
                IsEnabled = true;
                lock (d.m_Timers)
                {
                    d.m_Timers.Add(this);
                }
            }
        }

        public void Stop()
        {
            IsEnabled = false;
            lock (Dispatcher.Current.m_Timers)
            {
                Dispatcher.Current.m_Timers.Remove(this);
            }
        }

        internal bool TryFire(TimeSpan now)
        {
            if (!IsEnabled || now < m_Due)
                return false;
            m_Due = now + (Interval > TimeSpan.Zero ? Interval : TimeSpan.FromMilliseconds(1));
            if (Tick != null)
                Dispatcher.Current.Invoke(() => Tick(this, EventArgs.Empty));
            return true;
        }
        #endregion
    }
}
