// Stands in for Silverlight's System.Windows.Controls.Page: navigation service, query string and the navigation overrides.
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    public class Page : UserControl
    {
        #region Properties
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; internal set; }
        /// <summary>
        /// A plain property here; in Silverlight, Page.Title is a dependency property.
        /// </summary>
        public string Title { get; set; }
        #endregion

        #region Methods
        protected internal virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        protected internal virtual void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }
        #endregion
    }
}
