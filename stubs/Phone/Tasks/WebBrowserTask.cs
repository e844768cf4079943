// Stand-in for Microsoft.Phone.Tasks.WebBrowserTask: prints the page it would open (PhoneHost.Print).
using System;
using System.Windows;

namespace Microsoft.Phone.Tasks
{
    public sealed class WebBrowserTask
    {
        #region Properties

        public Uri Uri { get; set; }

        #endregion

        #region Methods

        public void Show()
        {
            PhoneHost.Print("WebBrowserTask: Uri=" + Uri);
        }

        #endregion
    }
}
