// Stands in for Silverlight's System.Windows.Navigation.NavigatingCancelEventArgs.
using System.ComponentModel;

namespace System.Windows.Navigation
{
    public class NavigatingCancelEventArgs : CancelEventArgs
    {
        public NavigatingCancelEventArgs(Uri uri, NavigationMode mode)
        {
            Uri = uri;
            NavigationMode = mode;
        }

        public Uri Uri { get; private set; }
        public NavigationMode NavigationMode { get; private set; }
    }
}
