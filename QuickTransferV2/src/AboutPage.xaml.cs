/*
 * Code-behind for the About page: once the XAML components load, the version label shows the
 * string from HelperDevice.GetApplicationVersion.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace QuickTransferV2
{
    public partial class AboutPage : PhoneApplicationPage
    {
        public AboutPage()
        {
            InitializeComponent();

            this.labVersion.Text = QuickTransferLibV2.Misc.HelperDevice.GetApplicationVersion();
        }
    }
}
