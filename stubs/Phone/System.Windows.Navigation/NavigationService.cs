// Stands in for Silverlight's System.Windows.Navigation.NavigationService: the page's view of its frame.
using System.Collections.Generic;
using Microsoft.Phone.Controls;

namespace System.Windows.Navigation
{
    /// <summary>
    /// Only a pass-through to the frame: CanGoForward, GoForward, Source and the Navigating and
    /// Navigated events of Silverlight's NavigationService are absent.
    /// </summary>
    public sealed class NavigationService
    {
        #region Fields
        private readonly PhoneApplicationFrame m_Frame;
        #endregion

        internal NavigationService(PhoneApplicationFrame frame)
        {
            m_Frame = frame;
        }

        #region Properties
        public bool CanGoBack
        {
            get { return m_Frame.CanGoBack; }
        }

        public IEnumerable<JournalEntry> BackStack
        {
            get { return m_Frame.BackStack; }
        }

        public Uri CurrentSource
        {
            get { return m_Frame.CurrentSource; }
        }
        #endregion

        #region Methods
        public bool Navigate(Uri source)
        {
            return m_Frame.Navigate(source);
        }

        public void GoBack()
        {
            m_Frame.GoBack();
        }

        public JournalEntry RemoveBackEntry()
        {
            return m_Frame.RemoveBackEntry();
        }
        #endregion
    }
}
