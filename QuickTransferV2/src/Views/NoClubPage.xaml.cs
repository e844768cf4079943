using Microsoft.Phone.Controls;
using ThemesPackage;

namespace QuickTransferV2.Views
{
    /// <summary>
    /// Shown instead of the clubs, which only exist for Chinese users.
    /// </summary>
    public partial class NoClubPage : PhoneApplicationPage
    {
        public NoClubPage()
        {
            InitializeComponent();

            this.imgNoShare.Source = ThemeResources._bmpImageResources.ImgNoShare;
        }
    }
}
