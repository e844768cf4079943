/*
 * When constructed, the page loads into webHelper the address in
 * LanguagePackage.Language.HELP_WND_CONTENT_URL, which must be an absolute URI for new Uri(string)
 * to accept it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using QuickTransferLibV2.Database;
using QuickTransferLibV2.Configs;

namespace QuickTransferV2
{
    public partial class PrivacyPage : PhoneApplicationPage
    {
        public PrivacyPage()
        {
            InitializeComponent();
            webHelper.Navigate(new Uri(LanguagePackage.Language.HELP_WND_CONTENT_URL));
        }
    }
}
