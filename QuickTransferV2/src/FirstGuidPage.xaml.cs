/*
 * Guide page shown as a pivot; pressing back, or wrapping from the third item to the first once
 * all three have been seen, returns to MainPage with Abort=true.
 */
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.ComponentModel;


namespace QuickTransferV2
{
    public partial class FirstGuidPage : PhoneApplicationPage
    {
        public FirstGuidPage()
        {
            InitializeComponent();
        }
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            e.Cancel = true;
            Uri uri = new Uri("/MainPage.xaml?Abort=true", UriKind.Relative);
            this.NavigationService.Navigate(uri);
        }

        /// <summary>
        /// Bit set of pivot indices already loaded: seeing items 0, 1 and 2 sets bits 1, 2 and 4,
        /// giving 7.
        /// </summary>
        private int m_GuidShowStatus = 0;
        private int m_PreSelectIndex = -1;
        private void pivotGuid_LoadedPivotItem(object sender, PivotItemEventArgs e)
        {
            m_GuidShowStatus |= 1 << pivotGuid.SelectedIndex;
            // Leaves only on the move from index 2 to index 0, and only after each of the first
            // three items has loaded at least once.
            if (m_PreSelectIndex == 2 && pivotGuid.SelectedIndex == 0 && m_GuidShowStatus == 7)
            {
                pivotGuid.Visibility = Visibility.Collapsed;
                Uri uri = new Uri("/MainPage.xaml?Abort=true", UriKind.Relative);
                this.NavigationService.Navigate(uri);
            }
            m_PreSelectIndex = pivotGuid.SelectedIndex;
        }
    }
}
