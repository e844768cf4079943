using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Media.Imaging;
using ExifLib;
using LanguagePackage;
using QuickTransferLibV2.Configs;

namespace QuickTransferTests
{
    /// <summary>
    /// ExifLib on bytes built here, and the sharing jobs (J40-J44) through the app's pages on the stand-in device:
    /// the social stand-ins sign in with a typed account and record their posts under QT_SOCIAL.
    /// </summary>
    [Collection("Dispatcher")]
    public class SocialTests : IDisposable
    {
        #region Fields
        private const string PICTURE = "/SocialTest/p.jpg";
        private static PhoneDevice s_Device;
        private readonly string m_Social = Path.Combine(Path.GetTempPath(), "qt-social-" + Guid.NewGuid().ToString("N"));
        private readonly UserInfo m_User = new UserInfo { UserName = "13900000001" };
        private readonly byte[] m_Picture;
        #endregion

        #region Setup
        public SocialTests()
        {
            Environment.SetEnvironmentVariable("QT_SOCIAL", m_Social);
            GlobalConfigInstance.LogonUserInfo.CurrentUserInfo = m_User;
            WriteableBitmap bitmap = new WriteableBitmap(8, 8);
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.SaveJpeg(stream, 8, 8, 0, 85);
                m_Picture = stream.ToArray();
            }
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                store.CreateDirectory("/SocialTest");
                using (IsolatedStorageFileStream file = store.CreateFile(PICTURE))
                {
                    file.Write(m_Picture, 0, m_Picture.Length);
                }
            }
            if (s_Device == null)
            {
                s_Device = new PhoneDevice();
                s_Device.Start(typeof(QuickTransferV2.App).Assembly);
            }
        }

        public void Dispose()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                store.DeleteFile(PICTURE);
            }
            if (Directory.Exists(m_Social))
            {
                Directory.Delete(m_Social, true);
            }
        }

        private static string Go(string uri, bool chinese)
        {
            VariableParam.m_LocationLanguage = chinese ? LanguageLocation.ChineseSimplified : LanguageLocation.English;
            Deployment.Current.Dispatcher.BeginInvoke(() => ((QuickTransferV2.App)Application.Current).RootFrame.Navigate(new Uri(uri, UriKind.Relative)));
            return s_Device.Execute("wait 0.3");
        }

        private static string Share(int item, string picture, bool chinese)
        {
            return Go("/Views/WeiboSharingPage.xaml?imgPath=" + picture + "&message=hello", chinese) + Do("select MainListBox " + item, "tap MainListBox");
        }

        private static string Do(params string[] commands)
        {
            string output = "";
            foreach (string command in commands)
            {
                output += s_Device.Execute(command);
            }
            return output;
        }

        private void AssertPosted(string network, string extension)
        {
            Assert.Equal(m_Picture, File.ReadAllBytes(Path.Combine(m_Social, network, "1" + extension)));
            Assert.StartsWith("hello " + Language.WEIBOSHARE_WND_DEFAULT_MARK, File.ReadAllText(Path.Combine(m_Social, network, "1.txt")));
        }
        #endregion

        #region ExifLib
        /// <summary>
        /// SOI, an APP1 Exif segment whose IFD0 holds only Orientation (big-endian TIFF), EOI.
        /// </summary>
        private static byte[] JpegWithOrientation(byte orientation)
        {
            return new byte[]
            {
                0xFF, 0xD8,
                0xFF, 0xE1, 0x00, 0x22, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0,
                (byte)'M', (byte)'M', 0x00, 0x2A, 0, 0, 0, 8,
                0, 1, 0x01, 0x12, 0, 3, 0, 0, 0, 1, 0, orientation, 0, 0,
                0, 0, 0, 0,
                0xFF, 0xD9
            };
        }

        [Fact]
        public void ExifReaderReadsOrientationAndLeavesTheStreamAtTheStart()
        {
            using (MemoryStream stream = new MemoryStream(JpegWithOrientation(6)))
            {
                JpegInfo info = ExifReader.ReadJpeg(stream, "photo.jpg");
                Assert.Equal(ExifOrientation.RightTop, info.Orientation);
                Assert.Equal(0, stream.Position);
            }
            Assert.Equal(ExifOrientation.Undefined, ExifReader.ReadJpeg(new MemoryStream(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }), "a.jpg").Orientation);
            Assert.Equal(ExifOrientation.Undefined, ExifReader.ReadJpeg(new MemoryStream(new byte[] { 1, 2, 3 }), "a.png").Orientation);
        }
        #endregion

        #region Sharing
        [Fact]
        public void SinaSignInOnTheSdkPageThenShares()
        {
            Share(0, PICTURE, true);
            string output = Do("type txtAccount alice", "tap butAllow");
            Assert.Contains(Language.WEIBOSHARE_MSG_SHARE_SUCCESS, output);
            Assert.Equal("sina-alice,sina-refresh-alice", m_User.SinaKey);
            AssertPosted("Sina", ".jpg");
        }

        [Fact]
        public void TencentBindsInSettingsSharesAndUnbinds()
        {
            Go("/ShareWeiboPage.xaml", true);
            string output = Do("tap switchTentent", "type txtTencentAccount bob", "tap butTencentAllow");
            Assert.Contains(Language.WEIBOBING_MSG_LOGIN_SUCCESS, output);
            Assert.Equal("tencent-bob,tencent-secret-bob", m_User.TencentKey);
            Assert.Contains(Language.WEIBOSHARE_MSG_SHARE_SUCCESS, Share(1, PICTURE, true));
            Assert.True(File.Exists(Path.Combine(m_Social, "Tencent", "1.jpg")));
            Go("/ShareWeiboPage.xaml", true);
            Do("tap switchTentent");
            Assert.Equal(WeiBoBindStatus.NotBinding, m_User.UserWeiboBindStatus & WeiBoBindStatus.Tencent);
            Assert.Null(TencentWeiboSDK.OAuthConfigruation.AccessToken);
        }

        [Fact]
        public void RenrenCancelledSignInFailsThenSignInShares()
        {
            Assert.Contains(Language.WEIBOSHARE_MSG_SHARE_FAILED, Share(2, PICTURE, true) + Do("tap butRenrenCancel"));
            Assert.Equal(WeiBoBindStatus.NotBinding, m_User.UserWeiboBindStatus & WeiBoBindStatus.Renren);
            string output = Do("select MainListBox 2", "tap MainListBox", "type txtRenrenAccount carol", "tap butRenrenAllow");
            Assert.Contains(Language.WEIBOSHARE_MSG_SHARE_SUCCESS, output);
            AssertPosted("Renren", ".jpg");
        }

        [Fact]
        public void FacebookSignInThroughTheBrowserThenShares()
        {
            Share(0, PICTURE, false);
            string output = Do("type txtFacebookAccount dave", "tap butFacebookAllow");
            Assert.Contains(Language.WEIBOSHARE_MSG_SHARE_SUCCESS, output);
            Assert.Equal("facebook-dave", m_User.FacebookKey);
            Assert.Equal(m_Picture, File.ReadAllBytes(Path.Combine(m_Social, "Facebook", "1.jpg")));
        }

        [Fact]
        public void SinaCancelledSignInReturnsToSettingsUnbound()
        {
            Go("/ShareWeiboPage.xaml", true);
            Assert.Contains("butAllow", Do("tap switchSina", "screen"));
            Assert.Contains("switchSina", Do("tap butCancel", "screen"));
            Assert.Equal(WeiBoBindStatus.NotBinding, m_User.UserWeiboBindStatus & WeiBoBindStatus.Sina);
        }

        [Fact]
        public void ShareWithoutPictureSaysSoAndPostsNothing()
        {
            GlobalConfigInstance.LogonUserInfo.SetUserWeiboBinding(m_User.UserName, WeiBoBindStatus.Sina, true, "sina-eve,sina-refresh-eve");
            Assert.Contains(Language.WEIBOSHARE_MSG_NO_IMAGE, Share(0, "/SocialTest/missing.jpg", true));
            Assert.False(Directory.Exists(m_Social));
        }
        #endregion
    }
}
