// Stand-in for Microsoft.Phone.Tasks.ChooserBase<T>: a task that hands a result back through Completed, raised on the UI thread.
using System;
using System.Windows;

namespace Microsoft.Phone.Tasks
{
    public abstract class ChooserBase<TTaskEventArgs> where TTaskEventArgs : TaskEventArgs
    {
        #region Events

        public event EventHandler<TTaskEventArgs> Completed;

        #endregion

        #region Methods

        public abstract void Show();

        internal void RaiseCompleted(TTaskEventArgs e)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                EventHandler<TTaskEventArgs> handler = Completed;
                if (handler != null)
                {
                    handler(this, e);
                }
            });
        }

        #endregion
    }
}
