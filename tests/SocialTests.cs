using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using Microsoft.Phone.Controls;
using LanguagePackage;
using QuickTransferLibV2.Configs;

namespace QuickTransferTests
{
    /// <summary>
    /// Sharing a picture to the social networks on the phone: the stand-ins sign in with a typed
    /// account and record their posts under QT_SOCIAL. Chinese phones list Sina, Tencent and Renren, others Facebook.
    /// </summary>
    public class SocialTests : IDisposable
    {
        /// <summary>
        /// Read when the instance is constructed, before any test changes it.
        /// </summary>
        private readonly LanguageLocation m_Language = VariableParam.m_LocationLanguage;

        #region Helpers
        public void Dispose()
        {
            VariableParam.m_LocationLanguage = m_Language;
        }

        /// <summary>
        /// The language is set before registering because it decides the networks offered later;
        /// every number uses the same password.
        /// </summary>
        private static void Start(string phone, bool chinese)
        {
            VariableParam.m_LocationLanguage = chinese ? LanguageLocation.ChineseSimplified : LanguageLocation.English;
            Phone.Register(phone, "abc123");
        }

        /// <summary>
        /// A picture from the library, a note, then the send page's Share button.
        /// </summary>
        private static string OpenSharing(string note)
        {
            Phone.Go("/MainPage.xaml?Abort=true");
            // The returned text ends on the sharing page that butShare opens.
            return Phone.Do("tap tilePhoto", "photo " + Path.Combine(Phone.Home, "pictures", "sample_1.jpg"), "wait 0.5", "type txtMessage " + note, "tap butShare", "wait 0.5");
        }

        private static int Posts(string network)
        {
            string folder = Path.Combine(Phone.Home, "social", network);
            // A network that has never posted has no folder and counts as zero.
            return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.txt").Length : 0;
        }

        private static void AssertPosted(string network, int before, string output)
        {
            Assert.Contains("MessageBox: : " + Language.WEIBOSHARE_MSG_SHARE_SUCCESS, output);
            Assert.Equal(before + 1, Posts(network));
            // The newest post's picture is named after the new count: for example, when the folder
            // holds three posts it is 3.jpg, and it must contain bytes.
            Assert.True(new FileInfo(Path.Combine(Phone.Home, "social", network, Posts(network) + ".jpg")).Length > 0);
        }
        #endregion

        [Fact]
        public void ShareAMessagePictureFromItsPage()
        {
            Start("13840000026", false);
            Phone.Go("/MainPage.xaml?Abort=true");
            // The note contains an ampersand so the test can check it survives the sharing page's
            // query string.
            Phone.Do("tap tilePhoto", "photo " + Path.Combine(Phone.Home, "pictures", "sample_1.jpg"), "wait 0.5", "type txtInputPhone 13849999926", "type txtMessage fish & chips");
            Phone.Until("page /Views/MessagePage.xaml?MessageId=", "tap butSend");
            string output = Phone.Do("tap imgMessage", "wait 0.5", "tap LayoutRoot", "tap butShare", "wait 0.5", "screen");
            Assert.Matches("page /Views/WeiboSharingPage.xaml\\?imgPath=/SendImage/\\w+\\.jpg&message=", output);
            // An English phone lists only Facebook, with nothing selected.
            Assert.Matches("MainListBox items=1 selected=-1\\s+TextBlock \"share to Facebook\"", output);
            // Reading the message parameter back from the page's NavigationContext must give the
            // whole note, ampersand included.
            Assert.Equal("fish & chips", ((PhoneApplicationPage)((QuickTransferV2.App)Application.Current).RootFrame.Content).NavigationContext.QueryString["message"]);
        }

        [Fact]
        public void ShareToSinaSignsInOnTheSdkPage()
        {
            Start("13840000040", true);
            int before = Posts("Sina");
            // On a Chinese phone Sina is entry 0; typing an account and pressing Allow completes
            // the sign-in.
            string output = OpenSharing("hello") + Phone.Do("select MainListBox 0", "tap MainListBox", "wait 0.5", "type txtAccount alice", "tap butAllow", "wait 0.5");
            AssertPosted("Sina", before, output);
            // The first new post's text starts with the note, a space, then the app's default
            // mark.
            Assert.StartsWith("hello " + Language.WEIBOSHARE_WND_DEFAULT_MARK, File.ReadAllText(Path.Combine(Phone.Home, "social", "Sina", before + 1 + ".txt")));
        }

        [Fact]
        public void ShareToTencentSignsInOnThePage()
        {
            Start("13840000041", true);
            int before = Posts("Tencent");
            string output = OpenSharing("hello") + Phone.Do("select MainListBox 1", "tap MainListBox", "type txtTencentAccount bob", "tap butTencentAllow", "wait 0.5");
            AssertPosted("Tencent", before, output);
        }

        [Fact]
        public void ShareToRenrenSignsInInItsBrowser()
        {
            Start("13840000042", true);
            int before = Posts("Renren");
            string output = OpenSharing("hello") + Phone.Do("select MainListBox 2", "tap MainListBox", "wait 0.5", "type txtRenrenAccount carol", "tap butRenrenAllow", "wait 0.5");
            AssertPosted("Renren", before, output);
        }

        [Fact]
        public void ShareToFacebookSignsInInTheBrowser()
        {
            Start("13840000043", false);
            int before = Posts("Facebook");
            string output = OpenSharing("hello") + Phone.Do("select MainListBox 0", "tap MainListBox", "wait 0.3", "type txtFacebookAccount dave", "tap butFacebookAllow", "wait 0.5");
            AssertPosted("Facebook", before, output);
        }

        [Fact]
        public void BindAndUnbindAccountsFromSettings()
        {
            Start("13840000044", true);
            Phone.Go("/MainPage.xaml?Abort=true");
            string output = Phone.Do("tap settings", "wait 0.5", "tap butWeiboAccount", "wait 0.3", "tap switchSina", "wait 0.3", "type txtAccount ann", "tap butAllow", "wait 0.3",
                "tap switchTentent", "type txtTencentAccount ann", "tap butTencentAllow", "tap switchRenRen", "wait 0.3", "type txtRenrenAccount ann", "tap butRenrenAllow",
                "back", "wait 0.3", "tap butWeiboAccount", "wait 0.3", "screen");
            // One login-success box for each of the three Chinese networks bound.
            Assert.Equal(3, Regex.Matches(output, Regex.Escape("MessageBox: : " + Language.WEIBOBING_MSG_LOGIN_SUCCESS)).Count);
            Assert.Matches("switchSina \\[x\\][\\s\\S]*switchTentent \\[x\\][\\s\\S]*switchRenRen \\[x\\]", output);
            // Tapping each switch again unbinds it, and the page shows all three off when
            // reopened.
            output = Phone.Do("tap switchSina", "tap switchTentent", "tap switchRenRen", "back", "wait 0.3", "tap butWeiboAccount", "wait 0.3", "screen");
            Assert.Matches("switchSina \\[ \\][\\s\\S]*switchTentent \\[ \\][\\s\\S]*switchRenRen \\[ \\]", output);
            // Once the language is English, the same page offers Facebook and no longer lists the
            // Chinese networks.
            VariableParam.m_LocationLanguage = LanguageLocation.English;
            output = Phone.Do("back", "wait 0.3", "tap butWeiboAccount", "wait 0.3", "tap switchFacebook", "wait 0.3", "type txtFacebookAccount ann", "tap butFacebookAllow", "wait 0.3", "screen");
            Assert.Contains("switchFacebook [x]", output);
            Assert.DoesNotContain("switchSina", output);
            Assert.Contains("switchFacebook [ ]", Phone.Do("tap switchFacebook", "back", "back", "wait 0.3", "tap butWeiboAccount", "wait 0.3", "screen"));
        }

        [Fact]
        public void CancelledSignInsAndAMissingPicturePostNothing()
        {
            Start("13840000010", true);
            int before = Posts("Sina") + Posts("Tencent") + Posts("Renren") + Posts("Facebook");
            OpenSharing("hello");
            // Cancelling the Sina sign-in leaves the app on the sharing page, while cancelling
            // Tencent or Renren shows the share-failed box.
            string output = Phone.Do("select MainListBox 0", "tap MainListBox", "wait 0.5", "tap butCancel", "wait 0.5", "screen");
            Assert.Contains("page /Views/WeiboSharingPage.xaml", output);
            Assert.Contains("MessageBox: : " + Language.WEIBOSHARE_MSG_SHARE_FAILED, Phone.Do("select MainListBox 1", "tap MainListBox", "tap butTencentCancel"));
            Assert.Contains("MessageBox: : " + Language.WEIBOSHARE_MSG_SHARE_FAILED, Phone.Do("select MainListBox 2", "tap MainListBox", "wait 0.5", "tap butRenrenCancel", "wait 0.3"));
            VariableParam.m_LocationLanguage = LanguageLocation.English;
            OpenSharing("hello");
            // Going back from the Facebook sign-in closes it.
            Assert.DoesNotContain("FacebookSignIn", Phone.Do("select MainListBox 0", "tap MainListBox", "wait 0.3", "back", "wait 0.3", "screen"));
            // A sharing page pointed at a picture that does not exist reports that there is no
            // image, even after a successful Facebook sign-in.
            Phone.Go("/Views/WeiboSharingPage.xaml?imgPath=/SendImage/missing.jpg&message=hello");
            output = Phone.Do("select MainListBox 0", "tap MainListBox", "wait 0.3", "type txtFacebookAccount eve", "tap butFacebookAllow", "wait 0.3");
            Assert.Contains("MessageBox: : " + Language.WEIBOSHARE_MSG_NO_IMAGE, output);
            // None of these paths may add a post to any network.
            Assert.Equal(before, Posts("Sina") + Posts("Tencent") + Posts("Renren") + Posts("Facebook"));
        }
    }
}
