using System.Windows;
using Microsoft.Phone.Controls;
using RenrenSDKLibrary;

namespace QuickTransferV2
{
    public partial class App : Application
    {
        #region Fields
        /// <summary>
        /// The Renren client shared by the pages that bind and share to Renren.
        /// </summary>
        public static RenrenAPI rrapi = new RenrenAPI();
        #endregion

        #region Properties
        /// <summary>
        /// The frame every page is shown in.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }
        #endregion

        public App()
        {
            InitializeComponent();

            RootFrame = new PhoneApplicationFrame();
            RootVisual = RootFrame;
        }
    }
}
