// Stands in for the phone's Microsoft.Phone.Controls.WebBrowser: Navigate records the address and reports Navigating/Navigated/LoadCompleted.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class WebBrowser : Control
    {
        #region Properties
        public Uri Source { get; set; }
        public bool IsScriptEnabled { get; set; }
        #endregion

        #region Events
        public event EventHandler<NavigationEventArgs> Navigated;
        public event LoadCompletedEventHandler LoadCompleted;
        #endregion

        #region Methods
        public void Navigate(Uri uri)
        {
            Dispatcher.BeginInvoke(() => GoTo(uri));
        }

        public void GoTo(Uri uri)
        {
            Source = uri;
            NavigationEventArgs args = new NavigationEventArgs(null, uri);
            if (Navigated != null)
                Navigated(this, args);
            if (LoadCompleted != null)
                LoadCompleted(this, args);
        }

        public string SaveToString()
        {
            // Always empty here, where the phone control returns the loaded page's HTML.
            return "";
        }

        public object InvokeScript(string scriptName, params string[] args)
        {
            // Runs no script and always gives null, where the phone control calls the named script
            // function in the page.
            return null;
        }
        #endregion
    }
}
