/*
 * Checks the app's secondary screens through the Phone harness: the guide after registration, the
 * page for a refused club upload, cropping and uploading a new avatar, the settings links, and the
 * theme package's resources. Each test that needs a user registers its own number, so no test
 * relies on another's account.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LanguagePackage;

namespace QuickTransferTests
{
    /// <summary>
    /// The guide, the refused-upload page, the avatar and the settings entries on the phone, and the theme package.
    /// </summary>
    public class ViewsTests
    {
        private static readonly string Sample = Path.Combine(Phone.Home, "pictures", "sample_1.jpg");

        [Fact]
        public void GuideFollowsRegistrationAndClosesAfterAllItsPages()
        {
            Assert.Contains("page /FirstGuidPage.xaml", Phone.Register("13840000011", "abc123") + Phone.Do("screen"));
            // The guide has three pages: two left swipes stay on it, and the third closes it onto
            // the main page.
            Assert.Contains("page /FirstGuidPage.xaml", Phone.Do("swipe pivotGuid left", "swipe pivotGuid left", "screen"));
            Assert.Contains("page /MainPage.xaml?Abort=true", Phone.Do("swipe pivotGuid left", "wait 0.3", "screen"));
        }

        [Fact]
        public void RefusedClubUploadShowsUnPassVerifyPage()
        {
            Phone.Register("13840000039", "abc123");
            Phone.Go("/MainPage.xaml?Abort=true");
            // The ImagePath the app gave the library picture is read back from the screen text and
            // reused for a club-mode send.
            string path = Regex.Match(Phone.Do("tap tilePhoto", "photo " + Sample, "wait 0.5", "screen"), "ImagePath=(\\S+)").Groups[1].Value;
            Phone.Go("/Views/SendImagePage.xaml?ClubMode=Gone&ClubId=99&ImagePath=" + path);
            // With these club parameters, sending must end on UnPassVerifyPage.
            Phone.Until("page /UnPassVerifyPage.xaml", "tap butSend");
            string output = Phone.Do("hold imgImage", "screen");
            // Holding the image shows the packaged no-image picture along with the upload-failed
            // text.
            Assert.Contains("imgImage src=/ThemesPackage;component/Themes_Normal/Images/ImgNoImage.png", output);
            Assert.Contains("labMessage \"" + Language.SEND_WND_UPLOAD_FAILED + "\"", output);
            output = Phone.Do("back", "wait 0.3", "screen");
            // Back on the send page, the Send button is ready again and no progress overlay
            // remains.
            Assert.Contains("butSend \"Send\"" + System.Environment.NewLine, output);
            Assert.DoesNotContain("progressOverlay", output);
        }

        [Fact]
        public void NewAvatarIsCroppedShownAndSentToTheServer()
        {
            Phone.Register("13840000048", "abc123");
            Phone.Go("/MainPage.xaml?Abort=true");
            Assert.Contains("page /Views/CutImagePage.xaml?ImagePath=/SendImage/", Phone.Do("tap settings", "wait 0.5", "tap imgUserHead", "tap butPhotos", "photo " + Sample, "wait 0.5", "screen"));
            // an earlier icon, larger than the new one, is replaced whole
            WriteableBitmap earlier = new WriteableBitmap(310, 310);
            // A fixed seed makes the noise, and so the size of the JPEG, the same on every run;
            // random pixels also keep the earlier file large.
            System.Random noise = new System.Random(48);
            for (int i = 0; i < earlier.Pixels.Length; i++)
            {
                earlier.Pixels[i] = noise.Next();
            }
            long earlierLength;
            using (IsolatedStorageFileStream file = IsolatedStorageFile.GetUserStoreForApplication().OpenFile("/HeadIcon/13840000048.jpg", FileMode.Create))
            {
                // Written to the very file the crop is saved to, so the crop has to overwrite it.
                earlier.SaveJpeg(file, 310, 310, 0, 80);
                earlierLength = file.Length;
            }
            // OK saves the crop, which opens settings with the new icon shown at 110x110.
            string output = Phone.Do("tap butOK", "wait 0.5", "screen");
            Assert.Contains("page /Views/SettingPage.xaml?SetHeadIcon=/HeadIcon/13840000048.jpg", output);
            Assert.Contains("imgUserHead src=110x110", output);
            // Editing the user name is the step after which the icon is expected at the server;
            // the test waits for the edit-success box.
            Assert.Contains("MessageBox: : " + Language.SET_WND_EDIT_SUCCESS, Phone.Until(Language.SET_WND_EDIT_SUCCESS, "type txtUserName Ann", "tap butEdit"));
            byte[] icon;
            using (IsolatedStorageFileStream file = IsolatedStorageFile.GetUserStoreForApplication().OpenFile("/HeadIcon/13840000048.jpg", FileMode.Open, FileAccess.Read))
            {
                icon = new byte[file.Length];
                file.Read(icon, 0, icon.Length);
            }
            // Some file in the server's heads folder must match the stored icon byte for byte.
            Assert.Contains(Directory.GetFiles(Path.Combine(Phone.Home, "server", "heads")), head => File.ReadAllBytes(head).SequenceEqual(icon));
            // The stored icon is smaller than the earlier file, so the earlier file was replaced
            // whole rather than written over from its start.
            Assert.True(icon.Length < earlierLength);
        }

        [Fact]
        public void SettingsEntriesOpenTheirPages()
        {
            Phone.Register("13840000050", "abc123");
            Phone.Go("/Views/SettingPage.xaml");
            Assert.Contains("page /FeedbackPage.xaml", Phone.Do("tap butFeedback", "wait 0.3", "screen"));
            Assert.Contains("page /PrivacyPage.xaml", Phone.Do("back", "wait 0.3", "tap butPrivacy", "wait 0.3", "screen"));
            Assert.Contains("labVersion \"1.0.0.0\"", Phone.Do("back", "wait 0.3", "tap butAbout", "wait 0.3", "screen"));
        }

        [Fact]
        public void ThemeResourcesHandOutABrushAndThePackedHeadIcon()
        {
            // Touching Phone.Device first, as Me does, makes the harness ready before the theme
            // resources are created.
            Assert.NotNull(Phone.Device);
            ThemesPackage.ThemeResources theme = new ThemesPackage.ThemeResources();
            Assert.Equal(Color.FromArgb(255, 68, 109, 180), theme.BrushResources.PhoneButtonNormalColor.Color);
            Assert.True(theme.BmpImageResources.ImgHeadIcon.PixelWidth > 0);
        }
    }
}
