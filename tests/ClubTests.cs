/*
 * Drives the phone app with Phone's text commands ("tap", "swipe", "wait", "screen") and asserts
 * on the screen dumps it returns. It also talks to the test server directly over HTTP and reads
 * the server's state.json to learn the expected counters and messages. The constructor switches
 * the location language to Simplified Chinese and Dispose restores the captured value, so each
 * test runs in the locale that shows clubs. Me creates the test account on first use and only logs
 * on after that; Upload does the same for a second member that posts pictures. ScreenWith, Clubs
 * and Picture wait until pictures have loaded before returning the screen text.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using LanguagePackage;
using QuickTransferLibV2.Configs;

namespace QuickTransferTests
{
    /// <summary>
    /// The club and sticker features on the device, in the Chinese locale that enables clubs: faces, browsing, banners,
    /// join and upload, search, a picture's details, like, save, forward, share, and "no club" in other languages.
    /// </summary>
    [Collection("Dispatcher")]
    public class ClubTests : IDisposable
    {
        #region Fields
        /// <summary>
        /// The account the app uses when a test needs a logged-on user; Me registers it with PWD.
        /// </summary>
        private const string ME = "13830000000";
        private const string PWD = "club1234";
        private static readonly HttpClient s_Http = new HttpClient();
        /// <summary>
        /// Static, so shared by every test in the process: s_Registered makes Me register only
        /// once, and s_Uploader caches the second member's certificate id so Upload signs that
        /// member up only on its first call.
        /// </summary>
        private static bool s_Registered;
        private static string s_Uploader;
        /// <summary>
        /// Captured when the test instance is built, before the constructor overwrites the
        /// language, so Dispose can put the earlier value back.
        /// </summary>
        private readonly LanguageLocation m_Language = VariableParam.m_LocationLanguage;
        /// <summary>
        /// Kept so ClubActionsAskToLogOnFirst can restore the logged-on user after setting it to
        /// null.
        /// </summary>
        private readonly UserInfo m_User = GlobalConfigInstance.LogonUserInfo.CurrentUserInfo;
        #endregion

        #region Setup
        public ClubTests()
        {
            // xUnit builds a new instance for every Fact, so this runs before each test; tests in
            // the same collection never run in parallel, so this static change does not race with
            // them.
            VariableParam.m_LocationLanguage = LanguageLocation.ChineseSimplified;
        }

        public void Dispose()
        {
            VariableParam.m_LocationLanguage = m_Language;
        }

        private static void Me()
        {
            // The flag is set before Register is called, so a registration that throws is not
            // tried again by later tests; they only log on.
            if (s_Registered)
            {
                Phone.LogOn(ME, PWD);
                return;
            }
            s_Registered = true;
            Phone.Register(ME, PWD);
            // Steps back from the page registration ended on and pauses half a second before the
            // test drives the app further.
            Phone.Do("back", "wait 0.5");
        }

        private static string Sample(int n)
        {
            // For example, n = 2 gives <repo>/stubs/Phone/SamplePictures/sample_2.jpg.
            return Path.Combine(Phone.Repo, "stubs", "Phone", "SamplePictures", "sample_" + n + ".jpg");
        }

        private static JsonNode Post(string name, JsonObject req)
        {
            // Blocks on both the send and the body read, then parses the body; a reply that is not
            // JSON makes JsonNode.Parse throw.
            return JsonNode.Parse(s_Http.PostAsync(Phone.Server.BaseUrl + name, new StringContent(req.ToJsonString())).Result.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// Uploads the sample picture into the club as another member does; returns the file the server keeps it in.
        /// </summary>
        private static string Upload(int clubId, string text)
        {
            // The other member goes through the server's sign-up calls in order: request a code,
            // verify it with the code Phone.LastCode reports for that number, set the password,
            // then log on to get the certificate id that ClubUploadPic needs.
            if (s_Uploader == null)
            {
                string other = "13830000009";
                Post("GetVerifyCode", new JsonObject { ["_phoneNumber"] = other });
                Post("VerifyCode", new JsonObject { ["_phoneNumber"] = other, ["_verifyCode"] = Phone.LastCode(other) });
                Post("SetPassword", new JsonObject { ["_phoneNumber"] = other, ["_password"] = PWD });
                s_Uploader = (string)Post("Logon", new JsonObject { ["_phoneNumber"] = other, ["_password"] = PWD })["_logonValue"]["_registerInfo"]["_certigierID"];
            }
            // The image is always sample 1, base64-encoded; only the caption differs between
            // uploads.
            JsonNode resp = Post("ClubUploadPic", new JsonObject { ["_certigierID"] = s_Uploader, ["_clubId"] = clubId, ["_fileName"] = "p.jpg", ["_pictureContent"] = text, ["_imageData"] = Convert.ToBase64String(File.ReadAllBytes(Sample(1))) });
            // The reply's _pictureId names the stored file, e.g. id 42 gives
            // server/clubs/pic_42.jpg under Phone.Home; tests delete this file to leave a picture
            // whose image the server has lost.
            return Path.Combine(Phone.Home, "server", "clubs", "pic_" + (long)resp["_pictureId"] + ".jpg");
        }

        private static JsonNode Counter(int pictureId)
        {
            // Reads the state file again on every call, so a value read before an action can be
            // compared with one read after it; the counters are keyed by the picture id as a
            // string.
            return JsonNode.Parse(File.ReadAllText(Path.Combine(Phone.Home, "server", "state.json")))["Counters"][pictureId.ToString()];
        }

        private static int Pictures(string screen)
        {
            // Only unnamed images match: a named one such as "Image imgFace src=" has its name
            // between "Image" and "src=", so faces and the club banner are not counted.
            return Regex.Matches(screen, " Image src=").Count;
        }

        /// <summary>
        /// Runs the commands, then waits (at most 15 s) until the screen shows that many pictures; returns the last screen.
        /// </summary>
        private static string ScreenWith(int pictures, params string[] commands)
        {
            // The first check counts images in the commands' own output plus a fresh screen dump;
            // later polls look at the screen alone.
            string screen = Phone.Do(commands) + Phone.Do("screen");
            // 60 polls of 0.25 s bound the wait at about 15 s; if the count is never reached, the
            // last screen is returned anyway and the caller's assertion shows the shortfall.
            for (int i = 0; i < 60 && Pictures(screen) < pictures; i++)
            {
                screen = Phone.Do("wait 0.25", "screen");
            }
            return screen;
        }

        /// <summary>
        /// The club page once the first club's banner has come.
        /// </summary>
        private static string Clubs()
        {
            // The second argument is the text Phone.Go waits for, here the banner image's source.
            return Phone.Go("/Views/ClubPage.xaml", "imgAdvImage src=");
        }

        /// <summary>
        /// A club picture's page once its picture has come.
        /// </summary>
        private static string Picture(int pictureId)
        {
            return Phone.Go("/Views/ClubImagePage.xaml?PictureId=" + pictureId, "imgImage src=");
        }
        #endregion

        #region Clubs and stickers
        [Fact]
        public void StickerTapOpensSendPageWithTheFace()
        {
            Me();
            Phone.Go("/Views/FacesPage.xaml?PhoneNumber=13830000002");
            // Waits for all four faces before tapping; the pattern accepts any single-digit face
            // file but requires the phone number to be carried on to the send page.
            Phone.Until(() => Regex.Matches(Phone.Do("screen"), "Image imgFace src=").Count == 4);
            Assert.Matches("page /Views/SendImagePage.xaml\\?ImagePath=/Faces/\\d\\.png&PhoneNumber=13830000002", Phone.Until("page /Views/SendImagePage.xaml", "tap imgFace"));
        }

        [Fact]
        public void BrowseClubsSortAndPageOnScroll()
        {
            // Twenty-two uploads give club 2 more than one page of pictures: the first screen must
            // show 20 and a flick up must bring the count to 25.
            for (int i = 0; i < 22; i++)
            {
                Upload(2, "page " + i);
            }
            string screen = Clubs() + Phone.Until("pivotClub items=4", "screen");
            Assert.Matches("Pivot pivotClub items=4 selected=0\\s+TextBlock \"随手拍\"\\s+TextBlock \"旅行\"\\s+TextBlock \"美食\"\\s+TextBlock \"宠物\"\\s+PivotItem", screen);
            Assert.Contains("RadioButton radMostNew \"Newest\" [x]", Phone.Do("tap radMostNew", "screen"));
            // Waits for loading to finish after the sort change, so the swipe below is not lost
            // under the overlay.
            Phone.Until(() => !Phone.Do("screen").Contains("progressOverlay"));
            // Moving to the next club resets the sort to Hottest, which the next assertions check.
            screen = ScreenWith(20, "swipe pivotClub left");
            Assert.Contains("Pivot pivotClub items=4 selected=1", screen);
            Assert.Contains("RadioButton radMostHot \"Hottest\" [x]", screen);
            Assert.Equal(20, Pictures(screen));
            Assert.Equal(25, Pictures(ScreenWith(25, "flick ListBox up")));
            // a picture the server has lost is skipped and the ones after it still come
            Upload(3, "kept");
            // Deleting the returned file keeps the picture's record on the server while its image
            // is gone.
            File.Delete(Upload(3, "lost"));
            Assert.Equal(3, Pictures(ScreenWith(3, "select pivotClub 2")));
        }

        [Fact]
        public void BannerJumpsOpensPageBrowserAndJoin()
        {
            Me();
            Clubs();
            // The first club's banner jumps to the second club rather than leaving the page.
            Assert.Contains("Pivot pivotClub items=4 selected=1", Phone.Do("tap imgAdvImage", "screen"));
            Phone.Until("imgAdvImage src=");
            // The second club's banner opens the in-app browser page, with the address and the
            // club title passed URL-escaped in its query.
            string screen = Phone.Until("WebBrowser advWebBrowser url=http://www.example.com/quicktransfer/travel", "tap imgAdvImage");
            Assert.Contains("page /Views/ClubAdvPage.xaml?Url=" + Uri.EscapeDataString("www.example.com/quicktransfer/travel") + "&Title=" + Uri.EscapeDataString("旅行"), screen);
            Phone.Do("back", "wait 0.5", "swipe pivotClub left");
            Phone.Until("imgAdvImage src=");
            // The third club's banner hands its link to the system web browser task instead of an
            // app page.
            Assert.Contains("WebBrowserTask: Uri=http://www.example.com/food", Phone.Do("tap imgAdvImage"));
            Phone.Do("swipe pivotClub left");
            Phone.Until("imgAdvImage src=");
            // The fourth club's banner joins the club: the Join toggle is checked and the photo
            // button appears.
            screen = Phone.Do("tap imgAdvImage", "screen");
            Assert.Contains("ToggleButton butJoinNow \"Join now\" [x]", screen);
            Assert.Contains("Button butPhotos", screen);
        }

        [Fact]
        public void JoinUploadAndSeeThePictureInTheClub()
        {
            Me();
            Clubs();
            // Joining makes butPhotos available; tapping it and choosing sample 2 leads to the
            // send page in club mode for the first club.
            Phone.Do("tap butJoinNow", "tap butPhotos", "photo " + Sample(2));
            Assert.Contains("txtClubName \"随手拍\"", Phone.Until("page /Views/SendImagePage.xaml?ClubMode="));
            // The success message may show in the send's own output or while waiting for the club
            // page, so both are searched together.
            Assert.Contains(Language.SEND_WND_UPLOAD_SUCCESS, Phone.Do("type txtMessage 我的 club photo", "tap butSend") + Phone.Until("page /Views/ClubPage.xaml"));
            Phone.Do("tap radMostNew");
            Phone.Until(" Image src=");
            Phone.Do("tap Image#1");
            // The picture page must name this test account as the uploader and show the typed
            // caption.
            string screen = Phone.Until(string.Format(Language.CLUBIMG_WND_FROM_NUMBER, ME));
            Assert.Contains("labMessage \"我的 club photo\"", screen);
        }

        [Fact]
        public void SearchByAccountIdPhoneNumberAndText()
        {
            Phone.Go("/Views/ClubSearchPage.xaml");
            // The search pivot starts on account id, then one swipe moves to phone number and
            // another to text.
            Assert.Equal(3, Pictures(ScreenWith(3, "type txtSearchContent 9001", "tap search")));
            Assert.Equal(3, Pictures(ScreenWith(3, "swipe pivotSearchType left", "type txtSearchContent 13900000002", "tap search")));
            // a picture the server has lost is skipped and the ones after it still come
            Upload(4, "lost and found");
            // Two uploads share a caption and one loses its file, so the text search must find
            // exactly the surviving one.
            File.Delete(Upload(4, "lost and found"));
            Assert.Equal(1, Pictures(ScreenWith(1, "swipe pivotSearchType left", "type txtSearchContent lost and found", "tap search")));
            Assert.Equal(1, Pictures(ScreenWith(1, "type txtSearchContent 小猫", "tap search")));
            Assert.Contains("page /Views/ClubImagePage.xaml?PictureId=9", Phone.Do("tap Image", "wait 0.5", "screen"));
        }

        [Fact]
        public void ViewPictureCountsUploaderAndCaption()
        {
            string screen = Picture(8);
            // The expected count is read after Picture has loaded the page, so the page and the
            // server state are compared at the same point.
            Assert.Contains(string.Format(Language.CLUBIMG_WND_VIEW, (int)Counter(8)["Views"]), screen);
            Assert.Contains(string.Format(Language.CLUBIMG_WND_ID, 9001), screen);
            Assert.Contains(string.Format(Language.CLUBIMG_WND_FROM_NUMBER, "13900000001"), screen);
            Assert.Contains("labMessage \"生日蛋糕 cake\"", screen);
        }

        [Fact]
        public void LikeRaisesTheCountAndShowsLiked()
        {
            Me();
            Picture(7);
            int likes = (int)Counter(7)["Likes"];
            // Likes are read before the tap; the page must then show one more, the button must
            // turn into a disabled "Liked", and the server must list ME among LikedBy.
            string screen = Phone.Until(string.Format(Language.CLUBIMG_WND_ENJOY, likes + 1), "tap butEnjoy");
            Assert.Contains("Button butHadEnjoy \"Liked\" disabled", screen);
            Assert.Contains(ME, Counter(7)["LikedBy"].ToJsonString());
        }

        [Fact]
        public void SaveToThePictureLibrary()
        {
            string library = Environment.GetEnvironmentVariable("QT_PICTURES");
            // QT_PICTURES names the library folder; counting before and after proves exactly one
            // new file.
            int before = Directory.GetFiles(library).Length;
            Picture(6);
            Assert.Contains(Language.CLUBIMG_MSG_SAVE_SUCCESS, Phone.Do("tap butSave"));
            // The newest file by write time is taken as the one just saved; it must match the
            // server's stub picture 6 byte for byte and is deleted afterwards so reruns start from
            // the same count.
            string saved = Directory.GetFiles(library).OrderBy(File.GetLastWriteTimeUtc).Last();
            Assert.Equal(before + 1, Directory.GetFiles(library).Length);
            Assert.Equal(File.ReadAllBytes(Path.Combine(Phone.Repo, "stubs", "Server", "data", "clubs", "pic_6.jpg")), File.ReadAllBytes(saved));
            File.Delete(saved);
        }

        [Fact]
        public void ForwardToPhoneReceivers()
        {
            Me();
            Picture(4);
            int resends = (int)Counter(4)["Resends"];
            Assert.Contains("&PID=4", Phone.Do("tap butResend", "wait 0.5", "screen"));
            // Enter adds the typed number as a receiver; "answer cancel" answers the dialog that
            // follows.
            Phone.Do("type txtInputPhone 13830000002", "key txtInputPhone enter", "answer cancel");
            Phone.Until(Language.INFO_TIP_NEEDSENDSMS, "tap butSend");
            JsonNode messages = JsonNode.Parse(File.ReadAllText(Path.Combine(Phone.Home, "server", "state.json")))["Messages"];
            // The last message whose Sender is ME is taken as this forward; it must carry picture
            // 4, exactly one receiver, and raise Resends by one.
            JsonNode sent = messages.AsObject().Select(m => m.Value).Last(m => (string)m["Sender"] == ME);
            Assert.Equal(4, (int)sent["PictureId"]);
            Assert.Equal("[\"13830000002\"]", sent["Receivers"].ToJsonString());
            Assert.Equal(resends + 1, (int)Counter(4)["Resends"]);
        }

        [Fact]
        public void ShareOpensSharingWithTheCaption()
        {
            Me();
            Picture(5);
            // The caption is URL-escaped as the page query carries it, and Regex.Escape keeps it
            // literal inside the pattern; the image path may be any non-space text.
            Assert.Matches("page /Views/WeiboSharingPage.xaml\\?imgPath=\\S+&message=" + Regex.Escape(Uri.EscapeDataString("海边 beach day")), Phone.Do("tap butShare", "wait 0.5", "screen"));
        }

        [Fact]
        public void NoClubPageForOtherLanguages()
        {
            // Overrides the constructor's Chinese for this test only; Dispose restores the
            // captured language.
            VariableParam.m_LocationLanguage = LanguageLocation.English;
            Phone.Go("/MainPage.xaml?Abort=true");
            // With English, the share tile leads to the "no club" page instead of the club page.
            Assert.Contains("page /Views/NoClubPage.xaml", Phone.Do("tap tileShare", "wait 0.5", "screen"));
        }
        #endregion

        #region Error paths
        [Fact]
        public void ClubActionsAskToLogOnFirst()
        {
            // With no logged-on user every club action must refuse; finally restores the saved
            // user even when an assertion fails.
            GlobalConfigInstance.LogonUserInfo.CurrentUserInfo = null;
            try
            {
                Clubs();
                // The join tap and the fourth club's joining banner (pivot index 3) both refuse,
                // leaving the toggle unchecked and no photo button.
                string output = Phone.Do("tap butJoinNow", "select pivotClub 3") + Phone.Until("imgAdvImage src=") + Phone.Do("tap imgAdvImage", "screen");
                Assert.Contains("ToggleButton butJoinNow \"Join now\" [ ]", output);
                Assert.DoesNotContain("butPhotos", output);
                output += Picture(1) + Phone.Do("tap butEnjoy", "tap butResend", "tap butShare", "screen");
                // Five prompts in all: the join button, the joining banner, like, forward and
                // share; none of them leaves picture 1's page.
                Assert.Equal(5, Regex.Matches(output, Language.CLUB_MSG_LOGINFIRST).Count);
                Assert.Contains("page /Views/ClubImagePage.xaml?PictureId=1", output);
            }
            finally
            {
                GlobalConfigInstance.LogonUserInfo.CurrentUserInfo = m_User;
            }
        }

        [Fact]
        public void ServerRefusalsShowTheirMessages()
        {
            Me();
            string cert = VariableParam.m_CertigierID;
            // An invalid certificate id makes the server refuse requests; finally restores the
            // real one.
            VariableParam.m_CertigierID = "expired";
            try
            {
                Phone.Go("/Views/FacesPage.xaml?PhoneNumber=13830000002", Language.INFO_TIP_MSG_CERTIGIERERROR);
                Picture(7);
                string screen = Phone.Until(Language.CLUBIMG_MSG_SET_ENJOY_FAILED, "tap butEnjoy") + Phone.Do("screen");
                // After a refused like, the Like button ends its line with no "disabled" mark, so
                // it can still be tapped.
                Assert.Contains("Button butEnjoy \"Like\"" + Environment.NewLine, screen);
                // An unknown picture id shows the network error and the app returns to picture 7's
                // page.
                Phone.Go("/Views/ClubImagePage.xaml?PictureId=999999", Language.CLUB_MSG_NET_ERROR);
                Phone.Until("page /Views/ClubImagePage.xaml?PictureId=7");
            }
            finally
            {
                VariableParam.m_CertigierID = cert;
            }
        }

        [Fact]
        public void SearchWithoutTextDoesNothingAndWithoutResultsSaysSo()
        {
            Phone.Go("/Views/ClubSearchPage.xaml");
            // An empty search shows no message box even after a second; a query that matches
            // nothing shows the "no image" message.
            Assert.DoesNotContain("MessageBox", Phone.Do("tap search", "wait 1"));
            Phone.Until(Language.SEARCH_WND_NO_IMAGE, "type txtSearchContent nothing-like-this", "tap search");
        }
        #endregion
    }
}
