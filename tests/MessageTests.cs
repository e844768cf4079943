/*
 * Drives the app's message screens end to end through the Phone harness, and plays the other
 * phones by posting straight to the server's HTTP endpoints. The helpers share static state across
 * tests. s_Registered makes only the first Me call register the device's user, and later calls log
 * on. s_Certs caches each other phone's certificate so each one signs up once. s_SendIndex gives
 * every PreSendImage a fresh index. SendFrom feeds incoming messages, and the assertions then read
 * one of three things: the screen text that Phone.Do returns, the app's view model and isolated
 * storage, or the server's state.json through Account and SentBy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using LanguagePackage;
using Microsoft.Phone.Notification;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Database;
using QuickTransferLibV2.Internet;

namespace QuickTransferTests
{
    /// <summary>
    /// The message features on the device: send (slideshow, camera, library, contacts), upload and SMS invitation,
    /// pause/resume, receive, history, conversation, delete, reply, full-screen view with read receipt, save, resend,
    /// push setting. The device's user is ME; the other phones are played through the server's protocol directly.
    /// </summary>
    [Collection("Dispatcher")]
    public class MessageTests
    {
        #region Helpers
        private const string ME = "13820000100";
        private const string PWD = "pass1234";
        private static readonly HttpClient s_Http = new HttpClient();
        /// <summary>
        /// Certificates of the other phones, keyed by phone number. Other fills it, and being
        /// static it lasts for the whole run.
        /// </summary>
        private static readonly Dictionary<string, string> s_Certs = new Dictionary<string, string>();
        /// <summary>
        /// False until the first Me call. It is set before Register runs, so a registration that
        /// fails is not tried again by a later test.
        /// </summary>
        private static bool s_Registered;
        /// <summary>
        /// Incremented before each PreSendImage in SendFrom, so the first index sent is 1 and every
        /// later send gets a new one.
        /// </summary>
        private static int s_SendIndex;

        /// <summary>
        /// Path of a sample picture in the repository's stubs; for n = 1 this ends in
        /// SamplePictures/sample_1.jpg.
        /// </summary>
        private static string Sample(int n)
        {
            return Path.Combine(Phone.Repo, "stubs", "Phone", "SamplePictures", "sample_" + n + ".jpg");
        }

        /// <summary>
        /// Brings the device to a logged-on state for ME and returns the harness output. The first
        /// call registers, then goes back and waits half a second; every later call only logs on
        /// with the same password.
        /// </summary>
        private static string Me()
        {
            Assert.NotNull(Phone.Device);
            if (s_Registered)
            {
                return Phone.LogOn(ME, PWD);
            }
            s_Registered = true;
            return Phone.Register(ME, PWD) + Phone.Do("back", "wait 0.5");
        }

        /// <summary>
        /// Posts the request's JSON text to the endpoint named by name and parses the reply. It
        /// blocks on .Result and never checks the status code, so a failed call shows up in the
        /// caller as a parse error or a missing field.
        /// </summary>
        private static JsonNode Post(string name, JsonObject req)
        {
            return JsonNode.Parse(s_Http.PostAsync(Phone.Server.BaseUrl + name, new StringContent(req.ToJsonString())).Result.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// Another phone registered and logged on at the server the way its app does it; returns its certificate.
        /// </summary>
        private static string Other(string phone)
        {
            // The sign-up chain runs only on the first call for a number, and its order matters.
            // VerifyCode needs the code the server issued in GetVerifyCode, which is read back
            // through Phone.LastCode. Logon needs the password that SetPassword has set.
            if (!s_Certs.ContainsKey(phone))
            {
                Post("GetVerifyCode", new JsonObject { ["_phoneNumber"] = phone });
                Post("VerifyCode", new JsonObject { ["_phoneNumber"] = phone, ["_verifyCode"] = Phone.LastCode(phone) });
                Post("SetPassword", new JsonObject { ["_phoneNumber"] = phone, ["_password"] = PWD });
                // The certificate is taken from _logonValue._registerInfo._certigierID in the
                // Logon reply; if any of those nodes is missing, this line throws.
                s_Certs[phone] = (string)Post("Logon", new JsonObject { ["_phoneNumber"] = phone, ["_password"] = PWD })["_logonValue"]["_registerInfo"]["_certigierID"];
            }
            return s_Certs[phone];
        }

        /// <summary>
        /// The other phone sends a picture with each note to the device's user, then the device takes the notices and
        /// downloads the pictures.
        /// </summary>
        private static void SendFrom(string phone, params string[] notes)
        {
            foreach (string note in notes)
            {
                // Each note is its own PreSendImage to ME with the next send index, and the reply
                // carries the URL the picture bytes must be posted to.
                JsonNode resp = Post("PreSendImage", new JsonObject { ["_certigierID"] = Other(phone), ["_receivers"] = ME, ["_textMessage"] = note, ["_imageName"] = "p.jpg", ["_sendIndex"] = ++s_SendIndex });
                // Uploads sample_1 as the picture body and throws if the upload is refused, so no
                // note counts as sent without its picture.
                s_Http.PostAsync((string)resp["_uploadURL"], new ByteArrayContent(File.ReadAllBytes(Sample(1)))).Result.EnsureSuccessStatusCode();
            }
            // Checked on the device side: every note must be in the conversation with this phone
            // with status MESSAGE_SUCCESS. A null collection, as before the first message arrives,
            // is treated as empty.
            Phone.Until(() => notes.All(note => (GlobalConfigInstance.SendMsgViewModel.GetMessageCollectionByPhoneNumber(phone) ?? Enumerable.Empty<MessageContent>())
                .Any(m => m.TextMessage == note && m.CurrentStatus == MessageStatus.MESSAGE_SUCCESS)));
        }

        private static JsonNode Account(string phone)
        {
            // Reads the server's persisted state from disk on every call, so it sees notices
            // recorded since the previous read.
            return JsonNode.Parse(File.ReadAllText(Path.Combine(Phone.Home, "server", "state.json")))["Accounts"][phone];
        }

        private static JsonNode SentBy(string phone, string note)
        {
            JsonNode messages = JsonNode.Parse(File.ReadAllText(Path.Combine(Phone.Home, "server", "state.json")))["Messages"];
            // Takes the last stored message with this sender and text, so a note repeated from an
            // earlier send matches the newest one. Last throws if nothing matches.
            return messages.AsObject().Select(m => m.Value).Last(m => (string)m["Sender"] == phone && (string)m["Text"] == note);
        }

        private static string Box(string text)
        {
            // The text the harness prints for a message box with the info title, in the form
            // "MessageBox: <info title>: <text>".
            return "MessageBox: " + Language.MSGBOX_WND_MSGINFO + ": " + text;
        }

        /// <summary>
        /// Logged on, on SendImagePage with a library photo.
        /// </summary>
        private static string SendPage()
        {
            // Logs on and resets to the main page with Abort=true, then picks sample_1 from the
            // library; the returned screen text ends on the send page.
            Me();
            Phone.Go("/MainPage.xaml?Abort=true");
            return Phone.Do("tap tilePhoto", "photo " + Sample(1), "wait 0.5", "screen");
        }
        #endregion

        #region Sending
        [Fact]
        public void SlideshowTapAndHoldOpenSendPage()
        {
            Me();
            Phone.Go("/MainPage.xaml?Abort=true");
            // Both a tap and a hold on the slideshow rectangle must open the send page. The main
            // page is reset between the two gestures so the second one starts from the same place.
            Assert.Contains("page /Views/SendImagePage.xaml?ImagePath=/SendImage/", Phone.Do("tap rectImage", "wait 0.5", "screen"));
            Phone.Go("/MainPage.xaml?Abort=true");
            Assert.Contains("page /Views/SendImagePage.xaml?ImagePath=/SendImage/", Phone.Do("hold rectImage", "wait 0.5", "screen"));
        }

        [Fact]
        public void CameraPhotoOpensSendPage()
        {
            Me();
            Phone.Go("/MainPage.xaml?Abort=true");
            Assert.Contains("page /Views/SendImagePage.xaml?ImagePath=/SendImage/1C64316B224697534E4FAC2AD8F55C048F7B61BE.jpg", Phone.Do("tap tileCamara", "photo " + Sample(2), "wait 0.5", "screen"));
        }

        [Fact]
        public void CameraPhotoThatCannotBeDecodedIsRefusedAndLeavesNoFile()
        {
            Me();
            // A message from another phone gives the conversation an imgMessage to open, which the
            // second camera button needs.
            SendFrom("13820000114", "camera note");
            string bad = Path.Combine(Phone.Home, "bad.jpg");
            File.WriteAllText(bad, "not a picture");
            // The name a cached copy of the bad file would have: the upper-case SHA-1 hex of its
            // bytes plus .jpg under /SendImage. The last assert checks that no such file was left
            // behind.
            string cached = "/SendImage/" + Convert.ToHexString(SHA1.HashData(File.ReadAllBytes(bad))) + ".jpg";
            Phone.Go("/Views/MessageHistoryPage.xaml");
            // The same undecodable file is fed to three camera buttons: on the history page, in
            // the full view opened from the conversation, and in the avatar picker on settings.
            // Their outputs are joined into one string.
            string shown = Phone.Do("tap butCamara", "photo " + bad, "wait 0.3", "screen");
            Phone.Go("/Views/MessagePage.xaml?PhoneNumber=13820000114");
            shown += Phone.Do("tap imgMessage#0", "wait 0.5", "tap LayoutRoot", "tap butCamara", "photo " + bad, "wait 0.3", "screen");
            Phone.Go("/Views/SettingPage.xaml");
            shown += Phone.Do("tap imgUserHead", "tap butCamara", "photo " + bad, "wait 0.3");
            // Splitting on the failure box text gives one more piece than there are occurrences,
            // so 3 means the box appeared once for each camera button.
            Assert.Equal(3, shown.Split("MessageBox: : " + Language.CLUB_MSG_LOAD_IMAGE_FAILED).Length - 1);
            // After the refusal, no camera button may be left disabled.
            Assert.DoesNotMatch("butCamara[^\n]* disabled", shown);
            Assert.False(GlobalConfigInstance.m_IsolatedStorage.FileExists(cached));
        }

        [Fact]
        public void LibraryPhotoOpensSendPage()
        {
            Assert.Contains("page /Views/SendImagePage.xaml?ImagePath=/SendImage/45D19460E3B1B9750599467CBC88F5BEA59CA7FD.jpg", SendPage());
        }

        [Fact]
        public void SendPhotoWithNoteToTwoNumbers()
        {
            // Both receivers are signed up at the server first; the asserts then expect them in
            // both Receivers and DeliveredTo, in the order they were typed.
            Other("13820000101");
            Other("13820000102");
            SendPage();
            // Each typed number becomes a receiver, and the send counts as finished once the
            // history page appears.
            Phone.Until("page /Views/MessageHistoryPage.xaml", "type txtInputPhone 13820000101", "type txtInputPhone 13820000102", "type txtMessage two numbers note", "tap butSend");
            JsonNode sent = SentBy(ME, "two numbers note");
            Assert.Equal(new[] { "13820000101", "13820000102" }, sent["Receivers"].AsArray().Select(r => (string)r));
            Assert.Equal(new[] { "13820000101", "13820000102" }, sent["DeliveredTo"].AsArray().Select(r => (string)r));
        }

        [Fact]
        public void SendRefusesNoInvalidOrTooManyReceiversOrAnExpiredLogon()
        {
            SendPage();
            // With no receiver, Send shows the prompt to enter a phone number.
            Assert.Contains(Box(Language.SEND_WND_TIP_INPUTPHONE), Phone.Do("tap butSend", "wait 0.5"));
            // A five-digit number is refused with a box that names it. The cancel answer is given
            // for that box, and the app stays on SendImagePage.
            string shown = Phone.Do("type txtInputPhone 12345", "answer cancel", "tap butSend", "wait 0.5", "screen");
            Assert.Contains(Box(string.Format(Language.SEND_WND_TIP_RECEIVERERROR, "12345")), shown);
            Assert.Contains("page /Views/SendImagePage.xaml", shown);
            // The format "00" makes the numbers 13820000300 to 13820000319, twenty valid receivers
            // that fill the list.
            for (int i = 0; i < 20; i++)
            {
                Phone.Do("type txtInputPhone 138200003" + i.ToString("00"));
            }
            // The 21st number is refused with the full-list box, which quotes 20, and the list
            // still holds 20 items.
            shown = Phone.Do("type txtInputPhone 13820000399", "screen");
            Assert.Contains(Box(string.Format(Language.INFO_TIP_MSG_RECEIVEREFULL, 20)), shown);
            Assert.Contains("lstPhoneNumber items=20", shown);
            // The stored certificate is swapped for an invalid one so that sending fails with the
            // certificate error. It is put back afterwards because the value is static and shared
            // with the other tests.
            string cert = VariableParam.m_CertigierID;
            VariableParam.m_CertigierID = "expired";
            Phone.Until("MessageBox: " + Language.MSGBOX_WND_MSGERROR + ": " + Language.INFO_TIP_MSG_CERTIGIERERROR, "tap butSend");
            VariableParam.m_CertigierID = cert;
        }

        [Fact]
        public void PickReceiversFromContacts()
        {
            SendPage();
            // The contact picker lists Carol Wu. Checking the first two entries and pressing OK
            // adds Bob Li and Carol Wu as receiver buttons and closes the popup.
            Assert.Contains("CheckBox chkPerson \"Carol Wu\"", Phone.Do("tap butAddReceiver", "wait 0.5", "screen"));
            string shown = Phone.Do("tap chkPerson#0", "tap chkPerson#1", "tap butOK", "wait 0.5", "screen");
            Assert.Contains("Button \"Bob Li\"", shown);
            Assert.Contains("Button \"Carol Wu\"", shown);
            Assert.DoesNotContain("popup", shown);
        }

        [Fact]
        public void UploadAfterSendAndSmsInvitation()
        {
            SendPage();
            // 13820000199 is never signed up, so after the send the app asks for an SMS
            // invitation. The test waits for an SMS compose task to that number whose body names
            // ME as the sender.
            string shown = Phone.Until("SmsComposeTask: To=13820000199 Body=" + ME + " sent you a picture", "type txtInputPhone 13820000199", "type txtMessage invitation note", "tap butSend");
            Assert.Contains(Box(Language.INFO_TIP_NEEDSENDSMS), shown);
            // The picture is still uploaded to the server even though the receiver is not
            // registered.
            Assert.True((bool)SentBy(ME, "invitation note")["Uploaded"]);
        }

        [Fact]
        public void PauseStopsARunningUploadUntilResumed()
        {
            Other("13820000113");
            SendPage();
            // three transfers that are never answered take the pool's three places, so the upload waits its turn
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            int held = 0;
            for (int i = 1; i <= 3; i++)
            {
                // Each held download gets a distinct negative id, and its completion callback
                // counts how many of them have ended.
                HttpTaskPool.CreateHttpTransferTask(TransferType.TRANSFER_TYPE_DOWN, "http://" + silent.LocalEndpoint + "/held.jpg", "/held.jpg", -i, null, (s, e) => held++);
            }
            Phone.Until("page /Views/MessagePage.xaml?MessageId=", "type txtInputPhone 13820000113", "type txtMessage paused upload note", "tap butSend");
            // Pauses the first message's upload while it is still waiting for a free place in the
            // pool.
            Phone.Do("tap butTransfer#0");
            // Stopping the listener ends the three held downloads and frees their places. The test
            // waits until all three callbacks have run, then waits one more second.
            silent.Stop();
            Phone.Until(() => held == 3);
            Phone.Do("wait 1");
            // During that second the paused upload must not run. After the second tap on
            // butTransfer resumes it, the server must mark the message Uploaded.
            Assert.False((bool)SentBy(ME, "paused upload note")["Uploaded"]);
            Phone.Do("tap butTransfer#0");
            Phone.Until(() => (bool)SentBy(ME, "paused upload note")["Uploaded"]);
        }

        [Fact]
        public void ResumeDownloadsPausedPicture()
        {
            Me();
            SendFrom("13820000103", "paused download note");
            Phone.Go("/Views/MessagePage.xaml?PhoneNumber=13820000103");
            string path = GlobalConfigInstance.SendMsgViewModel.GetMessageCollectionByPhoneNumber("13820000103").Last().ImagePath;
            // With its picture deleted from isolated storage, the message counts as not
            // downloaded, so tapping it stays on the conversation instead of opening ReceivePage.
            GlobalConfigInstance.m_IsolatedStorage.DeleteFile(path);
            Assert.Contains("page /Views/MessagePage.xaml", Phone.Do("tap imgMessage#0", "wait 0.5", "screen"));
            // The transfer button downloads the picture again to the same path; once the file
            // exists, the same tap opens ReceivePage.
            Phone.Do("tap butTransfer#0");
            Phone.Until(() => GlobalConfigInstance.m_IsolatedStorage.FileExists(path));
            Assert.Contains("page /Views/ReceivePage.xaml", Phone.Do("tap imgMessage#0", "wait 0.5", "screen"));
        }
        #endregion

        #region Receiving and history
        [Fact]
        public void ReceivedPictureShowsInConversation()
        {
            Me();
            SendFrom("13820000104", "received note");
            // The history page lists the sender's number, and that sender's conversation shows the
            // picture.
            Assert.Contains("labTxtMessage \"13820000104\"", Phone.Go("/Views/MessageHistoryPage.xaml") + Phone.Do("screen"));
            Assert.Contains("imgMessage", Phone.Go("/Views/MessagePage.xaml?PhoneNumber=13820000104") + Phone.Do("screen"));
        }

        [Fact]
        public void HistoryTileOpensConversation()
        {
            Me();
            SendFrom("13820000105", "history note");
            Phone.Go("/Views/MessageHistoryPage.xaml");
            Assert.Contains("page /Views/MessagePage.xaml?PhoneNumber=13820000105", Phone.Do("tap 13820000105", "wait 1", "screen"));
        }

        [Fact]
        public void ConversationLoadsFiveThenMore()
        {
            Me();
            // Six messages are sent so that one is left over after the first batch of five.
            SendFrom("13820000106", "batch 1", "batch 2", "batch 3", "batch 4", "batch 5", "batch 6");
            string shown = Phone.Go("/Views/MessagePage.xaml?PhoneNumber=13820000106") + Phone.Do("screen");
            // Each message renders as one MultiselectItem, so the number of pieces minus one is
            // the number of messages shown.
            Assert.Equal(5, shown.Split("MultiselectItem").Length - 1);
            // The newest note, batch 6, is among the first five and is shown as a 160x120
            // thumbnail followed by its text.
            Assert.Matches("Image imgMessage src=160x120\\s+TextBlock \"batch 6\"", shown);
            shown = Phone.Do("tap " + Language.APPBAR_MENU_MORE, "wait 0.5", "screen");
            Assert.Equal(6, shown.Split("MultiselectItem").Length - 1);
            // Once everything is loaded, the More menu item is removed.
            Assert.DoesNotContain("appbar menu \"" + Language.APPBAR_MENU_MORE + "\"", shown);
        }

        [Fact]
        public void DeleteSelectedThenClearConversation()
        {
            Me();
            SendFrom("13820000107", "delete older", "delete newest");
            Phone.Go("/Views/MessagePage.xaml?PhoneNumber=13820000107");
            // In edit mode one message is selected and deleted, which leaves one item on the page.
            string shown = Phone.Do("tap " + Language.APPBAR_MENU_EDIT, "select lstMessage#1 0", "tap " + Language.APPBAR_MENU_DELETE, "wait 0.5", "screen");
            Assert.Contains(Box(Language.INFO_TIP_MSG_DELETEMSG), shown);
            Assert.Equal(1, shown.Split("MultiselectItem").Length - 1);
            // Clean empties both the page and the view model's collection for this number.
            shown = Phone.Do("tap " + Language.APPBAR_MENU_CLEAN, "wait 0.5", "screen");
            Assert.Contains(Box(Language.INFO_TIP_MSG_CLEANMSG), shown);
            Assert.DoesNotContain("MultiselectItem", shown);
            // A null collection after the clean counts as empty.
            Assert.Empty(GlobalConfigInstance.SendMsgViewModel.GetMessageCollectionByPhoneNumber("13820000107") ?? Enumerable.Empty<QuickTransferLibV2.Database.MessageContent>());
        }

        [Fact]
        public void ReplyFromConversation()
        {
            Me();
            SendFrom("13820000108", "reply note");
            Phone.Go("/Views/MessagePage.xaml?PhoneNumber=13820000108");
            // The camera button in a conversation opens the send page with FromUri=MessagePage and
            // the partner's number, and that number is pre-filled as a receiver button.
            Assert.Contains("page /Views/SendImagePage.xaml?FromUri=MessagePage&ImagePath=/SendImage/1C64316B224697534E4FAC2AD8F55C048F7B61BE.jpg&PhoneNumber=13820000108", Phone.Do("tap butCamara", "photo " + Sample(2), "wait 0.5", "screen"));
            Assert.Contains("Button \"13820000108\"", Phone.Do("screen"));
            Phone.Go("/Views/MessagePage.xaml?PhoneNumber=13820000108");
            // The faces button passes the conversation's number on in the same way.
            Assert.Contains("page /Views/FacesPage.xaml?FromUri=MessagePage&PhoneNumber=13820000108", Phone.Do("tap butFaces", "wait 0.5", "screen"));
        }

        [Fact]
        public void FullScreenViewSendsReadReceipt()
        {
            Me();
            SendFrom("13820000109", "full screen note");
            Phone.Go("/Views/MessagePage.xaml?PhoneNumber=13820000109");
            // Tapping the picture and then the layout root opens the full view on ReceivePage,
            // showing the note.
            string shown = Phone.Do("tap imgMessage#0", "wait 0.5", "tap LayoutRoot", "wait 0.5", "screen");
            Assert.Contains("page /Views/ReceivePage.xaml?FromUri=MessagePage&MessageId=", shown);
            Assert.Contains("labMessage \"full screen note\"", shown);
            // Viewing the picture records exactly one notice on the sender's account at the
            // server, with _type 2 and ME as its phone number.
            Phone.Until(() => Account("13820000109")["Notices"].AsArray().Count > 0);
            JsonNode receipt = Account("13820000109")["Notices"].AsArray().Single();
            Assert.Equal(2, (int)receipt["_type"]);
            Assert.Equal(ME, (string)receipt["_phoneNumber"]);
        }

        [Fact]
        public void SavePictureToPhone()
        {
            Me();
            SendFrom("13820000110", "save note");
            Phone.Go("/Views/MessagePage.xaml?PhoneNumber=13820000110");
            // The saved copy is expected in the phone's pictures folder under the same file name
            // it has in isolated storage.
            string file = Path.GetFileName(GlobalConfigInstance.SendMsgViewModel.GetMessageCollectionByPhoneNumber("13820000110").Last().ImagePath);
            // Once the picture is saved, the Save button is gone from the screen.
            Assert.DoesNotContain("butSave", Phone.Do("tap imgMessage#0", "wait 0.5", "tap LayoutRoot", "tap butSave", "wait 0.5", "screen"));
            Assert.True(File.Exists(Path.Combine(Phone.Home, "pictures", file)));
        }

        [Fact]
        public void DeleteOneMessage()
        {
            Me();
            SendFrom("13820000111", "delete one note");
            Phone.Go("/Views/MessagePage.xaml?PhoneNumber=13820000111");
            string shown = Phone.Do("tap imgMessage#0", "wait 0.5", "tap LayoutRoot", "tap butDelete", "wait 0.5", "screen");
            Assert.Contains(Box(Language.INFO_TIP_MSG_DELETEMSG), shown);
            // Only the text after the last arrival on MessagePage is checked, so images printed
            // from earlier screens do not count.
            Assert.DoesNotContain("imgMessage", shown.Substring(shown.LastIndexOf("page /Views/MessagePage.xaml")));
        }

        [Fact]
        public void ResendAndNewestUnread()
        {
            Me();
            SendFrom("13820000112", "resend older", "resend newest");
            Phone.Go("/Views/MessagePage.xaml?PhoneNumber=13820000112");
            // From the older message, butNewMessage jumps to the newest one, whose note is shown
            // on ReceivePage.
            string shown = Phone.Do("tap imgMessage#1", "wait 0.5", "tap LayoutRoot", "tap butNewMessage", "wait 0.5", "tap LayoutRoot", "screen");
            Assert.Contains("page /Views/ReceivePage.xaml?MessageId=", shown);
            Assert.Contains("labMessage \"resend newest\"", shown);
            // Resend from the full view reopens the send page with a cached picture.
            Assert.Contains("page /Views/SendImagePage.xaml?ImagePath=/SendImage/", Phone.Do("tap butResend", "wait 0.5", "screen"));
        }

        [Fact]
        public void PushNotifySwitch()
        {
            Me();
            Phone.Go("/Views/SettingPage.xaml");
            // The toast switch starts on. Turning it off removes the named push channel, and the
            // off state is still shown when the push page is opened directly.
            Assert.Contains("switchToast [x]", Phone.Do("tap butPushNotify", "wait 0.5", "screen"));
            Phone.Do("tap switchToast", "wait 0.5");
            Assert.Null(HttpNotificationChannel.Find("QuickTransferToastChannel"));
            Assert.Contains("switchToast [ ]", Phone.Go("/PushNotifyPage.xaml") + Phone.Do("screen"));
            Phone.Do("tap switchToast", "wait 0.5");
            // Turning it back on recreates the channel, bound to shell toasts.
            Assert.True(HttpNotificationChannel.Find("QuickTransferToastChannel").IsShellToastBound);
        }
        #endregion
    }
}
