/*
 * Lists the supported locations and hands the chosen one back to the page that opened this one.
 * The caller passes its own page path as ParentPage. Tapping an item navigates to that path with
 * the location code in SelectLocation. With no ParentPage, a selection does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace QuickTransferV2
{
    public partial class SelectionLocationPage : PhoneApplicationPage
    {
        private string m_ParentPage = string.Empty;

        public SelectionLocationPage()
        {
            InitializeComponent();

            lstSelectLocation.ItemsSource = SupportLocation.CreateSupportLocation();
        }

        private void lstSelectLocation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SupportLocation objSelect = lstSelectLocation.SelectedItem as SupportLocation;
            if (objSelect != null && !string.IsNullOrEmpty(m_ParentPage))
            {
                // E.g. ParentPage "/P.xaml" and code "44" give "/P.xaml?SelectLocation=44"; this
                // is a forward navigation, not a step back.
                NavigationService.Navigate(new Uri(m_ParentPage + "?SelectLocation=" + objSelect.LocatinoCode, UriKind.Relative));
            }
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            GC.Collect();

            if (NavigationContext.QueryString.ContainsKey("ParentPage"))
            {
                m_ParentPage = NavigationContext.QueryString["ParentPage"];
            }
        }
    }
}
