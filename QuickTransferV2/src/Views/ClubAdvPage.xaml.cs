/*
 * Shows a web page in an embedded browser, taking the address and an optional title from the
 * navigation query string. Each arrival hides the progress overlay, loads the Url through
 * Navigate, and shows the title or collapses the title text when there is none. Navigate ignores
 * empty or blank addresses, adds an http scheme when none is given, and logs malformed addresses
 * instead of throwing. The back key shows the overlay and goes back itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Coding4Fun.Phone.Controls;
using System.Windows.Navigation;
using QuickTransferLibV2.Logs;

namespace QuickTransferV2.Views
{
    public partial class ClubAdvPage : PhoneApplicationPage
    {
        private String m_advUrl;
        private String m_advTitle;

        public ClubAdvPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            GC.Collect();

            // Hidden on each arrival because OnBackKeyPress leaves it visible when it goes back.
            progressOverlay.Visibility = System.Windows.Visibility.Collapsed;

            if (NavigationContext.QueryString.ContainsKey("Url"))
            {
                m_advUrl = NavigationContext.QueryString["Url"];
                Navigate(m_advUrl);
            }

            if (NavigationContext.QueryString.ContainsKey("Title"))
            {
                m_advTitle = NavigationContext.QueryString["Title"];
            }

            // A Title that is missing or empty collapses the title text rather than leaving it
            // blank.
            if (!String.IsNullOrEmpty(m_advTitle))
            {
                PageTitle.Text = m_advTitle;
            }
            else
            {
                PageTitle.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            progressOverlay.Visibility = System.Windows.Visibility.Visible;
            NavigationService.GoBack();
            // GoBack has already been called, so the default back handling is cancelled.
            e.Cancel = true;
        }

        private void Navigate(String address)
        {
            // An empty address or about:blank leaves the browser showing its current content.
            if (String.IsNullOrEmpty(address))
                return;
            if (address.Equals("about:blank"))
                return;

            if (!address.StartsWith("http://") && !address.StartsWith("https://"))
            {
                address = "http://" + address;
            }

            Uri source = null;

            try
            {
                source = new Uri(address);
                advWebBrowser.Navigate(source);
            }
            catch (UriFormatException ex)
            {
                Logger.LoggerToFile(LOGGER_LEVEL.eLOGGER_LEVEL_ERROR, ex.Message);
                return;
            }
        }
    }
}
