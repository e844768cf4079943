// Stands in for Silverlight's System.Windows.Threading.DispatcherSynchronizationContext: posts to the UI dispatcher.
using System.Threading;

namespace System.Windows.Threading
{
    public class DispatcherSynchronizationContext : SynchronizationContext
    {
        #region Fields
        private readonly Dispatcher m_Dispatcher;
        #endregion

        public DispatcherSynchronizationContext(Dispatcher dispatcher)
        {
            m_Dispatcher = dispatcher;
        }

        #region Methods
        public override void Post(SendOrPostCallback d, object state)
        {
            m_Dispatcher.BeginInvoke(() => d(state));
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
        #endregion
    }
}
