/*
 * Code-behind for a user control. Its constructor only loads the XAML layout through
 * InitializeComponent, and it holds no state or logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.UserData;
using ThemesPackage;
using Microsoft.Phone.Tasks;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using LanguagePackage;
using QuickTransferLibV2;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Misc;

namespace QuickTransferV2
{
    public partial class ImageWallItem : UserControl
    {
        public ImageWallItem()
        {
            
            InitializeComponent();

        }


    }
}
