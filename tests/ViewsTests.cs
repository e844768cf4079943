using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Database;
using QuickTransferV2;

namespace QuickTransferTests
{
    /// <summary>
    /// The views part of the app: page placement, App and manifest, the XAML written for the pages that had
    /// none, the joins that open the unreached pages, and the packed theme resources.
    /// </summary>
    [Collection("Dispatcher")]
    public class ViewsTests
    {
        #region Helpers
        private static App CurrentApp()
        {
            Dispatcher.Current.BindToCurrentThread();
            if (!(Application.Current is App))
            {
                new App();
            }
            return (App)Application.Current;
        }

        private static PhoneApplicationPage Go(string uri)
        {
            App app = CurrentApp();
            app.RootFrame.Navigate(new Uri(uri, UriKind.Relative));
            Dispatcher.Current.PumpFor(TimeSpan.FromMilliseconds(200));
            return (PhoneApplicationPage)app.RootFrame.Content;
        }

        /// <summary>
        /// MainPage's slideshow needs one picture in the phone's library.
        /// </summary>
        private static PhoneApplicationPage GoMainPage()
        {
            string pictures = Path.Combine(Path.GetTempPath(), "qt-views-pictures");
            Directory.CreateDirectory(pictures);
            using (FileStream file = File.Create(Path.Combine(pictures, "p.jpg")))
            {
                new WriteableBitmap(8, 8).SaveJpeg(file, 8, 8, 0, 85);
            }
            Environment.SetEnvironmentVariable("QT_PICTURES", pictures);
            return Go("/MainPage.xaml?Abort=true");
        }

        private static T Named<T>(FrameworkElement root, string name) where T : class
        {
            T element = root.FindName(name) as T;
            Assert.True(element != null, name + " is missing or not a " + typeof(T).Name);
            return element;
        }

        private static IEnumerable<T> Descendants<T>(DependencyObject root) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                if (child is T)
                {
                    yield return (T)child;
                }
                foreach (T d in Descendants<T>(child))
                {
                    yield return d;
                }
            }
        }

        private static void UseUser(string userName)
        {
            GlobalConfigInstance.LogonUserInfo.CurrentUserInfo = new UserInfo { UserName = userName };
            GlobalConfigInstance.SendMsgViewModel.LoadSendMsgContent(userName);
        }

        private static string StorePicture(string path)
        {
            WriteableBitmap bitmap = new WriteableBitmap(8, 8);
            GlobalConfigInstance.m_IsolatedStorage.CreateDirectory(Path.GetDirectoryName(path));
            using (IsolatedStorageFileStream file = GlobalConfigInstance.m_IsolatedStorage.CreateFile(path))
            {
                bitmap.SaveJpeg(file, 8, 8, 0, 85);
            }
            return path;
        }
        #endregion

        [Fact]
        public void PagesSitWhereTheirUrisSay()
        {
            CurrentApp();
            foreach (string page in new[] { "LogonPage", "SelectionLocationPage", "GetPwdBackPage", "SetPasswordPage", "FinishRegisterPage", "SendImagePage",
                "MessagePage", "MessageHistoryPage", "ReceivePage", "FacesPage", "SettingPage", "CutImagePage", "ClubPage", "ClubSearchPage",
                "ClubImagePage", "ClubAdvPage", "WeiboSharingPage", "NoClubPage" })
            {
                Assert.True(Application.GetResourceStream(new Uri("/Views/" + page + ".xaml", UriKind.Relative)) != null, page);
            }
            Assert.NotNull(Application.GetResourceStream(new Uri("/MainPage.xaml", UriKind.Relative)));
        }

        [Fact]
        public void AppShowsItsFrameAndTheManifestNamesMainPage()
        {
            App app = CurrentApp();
            Assert.Same(app.RootFrame, app.RootVisual);
            Assert.NotNull(App.rrapi);
            using (StreamReader reader = new StreamReader(Application.GetResourceStream(new Uri("/Properties/WMAppManifest.xml", UriKind.Relative)).Stream))
            {
                Assert.Contains("NavigationPage=\"MainPage.xaml\"", reader.ReadToEnd());
            }
            Assert.IsType<MainPage>(GoMainPage());
        }

        [Fact]
        public void PagesWithoutXamlBefore_ShowTheirElements()
        {
            UseUser("13911110001");
            PhoneApplicationPage page = Go("/Views/GetPwdBackPage.xaml?PhoneNumber=13800000001&SelectLocation=852");
            Assert.Equal("13800000001", Named<TextBox>(page, "txtPhoneNumber").Text);
            Assert.Equal("+852", Named<Button>(page, "butSelectLocation").Content);
            Assert.Equal(Visibility.Collapsed, Named<UIElement>(page, "progressOverlay").Visibility);

            page = Go("/AboutPage.xaml");
            Assert.False(string.IsNullOrEmpty(Named<TextBlock>(page, "labVersion").Text));

            page = Go("/Views/ClubAdvPage.xaml?Url=example.com&Title=Club");
            Assert.Equal("Club", Named<TextBlock>(page, "PageTitle").Text);
            Named<WebBrowser>(page, "advWebBrowser");

            page = Go("/Views/CutImagePage.xaml?ImagePath=" + StorePicture("/ViewsTest/cut.jpg"));
            Assert.NotNull(Named<Image>(page, "imgSource").Source);
            Named<CompositeTransform>(page, "transform");

            page = Go("/Views/NoClubPage.xaml");
            Assert.NotNull(Named<Image>(page, "imgNoShare").Source);

            Assert.NotNull(new SplashScreen().FindName("LayoutRoot"));
        }

        [Fact]
        public void ReceivePageShowsAMessageAndMarksItRead()
        {
            UseUser("13911110002");
            MessageContent message = new MessageContent { PhoneNumber = "13900000002", TextMessage = "hi", SendTime = DateTime.Now, ImagePath = StorePicture("/ViewsTest/r.jpg") };
            GlobalConfigInstance.SendMsgViewModel.AddSendMsgContent(message);
            PhoneApplicationPage page = Go("/Views/ReceivePage.xaml?MessageId=" + message.AutoId + "&PhoneNumber=13900000002");
            Assert.Equal("hi", Named<TextBlock>(page, "labMessage").Text);
            Assert.NotNull(Named<Image>(page, "imgImage").Source);
            Assert.Equal(MessageStatus.eMessageStatusReaded, GlobalConfigInstance.SendMsgViewModel.GetMessageContentById(message.AutoId).CurrentStatus);
            Named<UIElement>(page, "LayoutRoot").RaiseTap();
            Assert.Equal(Visibility.Visible, Named<Grid>(page, "gridShareInfo").Visibility);
        }

        [Fact]
        public void ImageWallShowsOneTilePerNumberAndRaisesItsTap()
        {
            UseUser("13911110003");
            GlobalConfigInstance.SendMsgViewModel.DeleteAllMessage("13900000003");
            GlobalConfigInstance.SendMsgViewModel.DeleteAllMessage("13900000004");
            GlobalConfigInstance.SendMsgViewModel.AddSendMsgContent(new MessageContent { PhoneNumber = "13900000003,13900000004", SendOrReceive = true });
            GlobalConfigInstance.SendMsgViewModel.AddSendMsgContent(new MessageContent { PhoneNumber = "13900000003" });
            CurrentApp();
            ImageWall wall = new ImageWall();
            Assert.False(wall.HasItems());
            wall.LoadMessageRecoderInfo();
            List<ImageWallItem> tiles = Descendants<ImageWallItem>(wall).ToList();
            Assert.Equal(new[] { "13900000003", "13900000004" }, tiles.Select(t => (string)t.Tag));
            Assert.Equal("1", ((TextBlock)tiles[0].FindName("txtNewCount")).Text);
            object tapped = null;
            wall.OnImageWallItemTap += (sender, e) => tapped = sender;
            tiles[1].RaiseTap();
            Assert.Same(tiles[1], tapped);
        }

        [Fact]
        public void SelectContactsHandsOverTheCheckedPeople()
        {
            CurrentApp();
            SelectContacts chooser = new SelectContacts();
            List<Person> chosen = null;
            chooser.OnChooserCompleted += (sender, value) => chosen = value.ToList();
            chooser.Show();
            Assert.True(chooser.IsOpen);
            List<CheckBox> boxes = Descendants<CheckBox>(chooser).ToList();
            Assert.Equal(AllPeople.Current.Count(), boxes.Count);
            boxes.ForEach(b => b.PerformClick());
            ((Button)chooser.FindName("butOK")).PerformClick();
            Assert.False(chooser.IsOpen);
            Assert.Equal(AllPeople.Current.Select(p => p.Mobile).OrderBy(m => m), chosen.Select(p => p.Mobile).OrderBy(m => m));
        }

        [Fact]
        public void SettingsButtonsOpenTheirPages()
        {
            GlobalConfigInstance.LogonUserInfo.CurrentUserInfo = null;
            foreach (KeyValuePair<string, Type> join in new Dictionary<string, Type> { { "butAbout", typeof(AboutPage) }, { "butPrivacy", typeof(PrivacyPage) } })
            {
                PhoneApplicationPage page = Go("/Views/SettingPage.xaml");
                Named<Button>(page, join.Key).PerformClick();
                Dispatcher.Current.PumpFor(TimeSpan.FromMilliseconds(200));
                Assert.IsType(join.Value, CurrentApp().RootFrame.Content);
            }
            Named<Button>(GoMainPage(), "butLogon").PerformClick();
            Dispatcher.Current.PumpFor(TimeSpan.FromMilliseconds(200));
            Assert.IsType<LogonPage>(CurrentApp().RootFrame.Content);
        }

        [Fact]
        public void RefusedClubUploadOpensUnPassVerifyPage()
        {
            UseUser("13911110004");
            PhoneApplicationPage page = Go("/Views/SendImagePage.xaml?ClubMode=Club&ClubId=1&ImagePath=" + StorePicture("/ViewsTest/club.jpg"));
            page.GetType().GetMethod("proClubUploadPicCallback", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(page, new object[] { new QuickTransferLibV2.Protocol.ClubUploadPic_Response { _ResualtCode = -1 }, null, null });
            Dispatcher.Current.PumpFor(TimeSpan.FromMilliseconds(200));
            page = (PhoneApplicationPage)CurrentApp().RootFrame.Content;
            Assert.IsType<UnPassVerifyPage>(page);
            Assert.Equal(LanguagePackage.Language.SEND_WND_UPLOAD_FAILED, Named<TextBlock>(page, "labMessage").Text);
            Assert.True(((BitmapImage)Named<Image>(page, "imgImage").Source).PixelWidth > 0);
        }

        [Fact]
        public void ThemeImagesSoundAndIconsArePacked()
        {
            CurrentApp();
            ThemesPackage.Themes_Normal.BmpImageResources images = new ThemesPackage.ThemeResources().BmpImageResources;
            PropertyInfo[] properties = images.GetType().GetProperties().Where(p => p.PropertyType == typeof(BitmapImage)).ToArray();
            Assert.Equal(63, properties.Length);
            Assert.All(properties, p => Assert.True(((BitmapImage)p.GetValue(images)).PixelWidth > 0, p.Name));
            Assert.NotNull(Application.GetResourceStream(new Uri("/ThemesPackage;component/Themes_Normal/Sound/audio_fly.mp3", UriKind.Relative)));
            foreach (string icon in new[] { "next", "check", "feature.search" })
            {
                Assert.NotNull(Application.GetResourceStream(new Uri("/icons/appbar." + icon + ".rest.png", UriKind.Relative)));
            }
        }
    }
}
