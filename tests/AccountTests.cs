/*
 * Drives the app on a simulated device with text commands such as "type", "tap", "wait" and
 * "screen", then checks the printed screen text and the replacement server's output and files.
 * Most tests run on the shared Phone device, and the static set of registered numbers lets LogOn
 * register a number once and log it on in later tests. NoNetwork points QT_SERVER at a closed port
 * for a few commands and always restores it. StartDevice starts a separate device program with its
 * own HOME, which lets a test see what is stored across app starts or on a second phone. Tests
 * that change global settings or the certificate put the old value back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Windows;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Protocol;
using static LanguagePackage.Language;

namespace QuickTransferTests
{
    /// <summary>
    /// The account features on the device against the server replacement: start, logon, country code, password
    /// recovery, registration, logout, profile, nickname, feedback, settings, privacy and About.
    /// </summary>
    public class AccountTests
    {
        #region Helpers
        /// <summary>
        /// Every registration here uses this password, so LogOn can log on any number that Register
        /// has already added.
        /// </summary>
        private const string Password = "abc12345";
        /// <summary>
        /// Several tests log on this number; only the first LogOn registers it.
        /// </summary>
        private const string Shared = "13810000100";
        /// <summary>
        /// The set is static, so it lasts across tests in the process; it only knows numbers
        /// registered through Register.
        /// </summary>
        private static readonly HashSet<string> s_Registered = new HashSet<string>();

        /// <summary>
        /// Builds the line the device prints for a message box, e.g. Box("Info", "Done") gives
        /// "MessageBox: Info: Done"; tests pass it to Until or Contains.
        /// </summary>
        private static string Box(string caption, string text)
        {
            return "MessageBox: " + caption + ": " + text;
        }

        /// <summary>
        /// Polls up to 60 times with 0.25 s waits (about 15 s) until the server output holds at
        /// least count code messages for the number, then reads the newest. All earlier codes for
        /// that number count too, so count 2 waits for the code resent after the first.
        /// </summary>
        private static string Code(string phone, int count)
        {
            for (int i = 0; i < 60 && Regex.Matches(Phone.ServerOutput.ToString(), "SMS to " + phone + ": your verify code").Count < count; i++)
            {
                Phone.Do("wait 0.25");
            }
            return Phone.LastCode(phone);
        }

        /// <summary>
        /// Registers the number on the device and remembers it.
        /// </summary>
        private static void Register(string phone)
        {
            Phone.Register(phone, Password);
            // The number is added only after Phone.Register returns, so a registration that throws
            // leaves the set unchanged.
            s_Registered.Add(phone);
        }

        /// <summary>
        /// Registers the number the first time, later logs it on; then goes to the main page.
        /// </summary>
        private static void LogOn(string phone)
        {
            if (!s_Registered.Contains(phone))
            {
                Register(phone);
                // After registering, "back" is needed to reach the main page that the checks below
                // expect.
                Phone.Do("back");
            }
            else
            {
                Phone.Go("/Views/LogonPage.xaml");
                Phone.Until("page /MainPage.xaml?Logon=true", "type txtPhoneNumber " + phone, "type pwdPassword " + Password, "tap butLogon");
            }
            string shown = Phone.Do("screen");
            // The main page without gridButtonPanel is the logged-on state; after a logout the
            // panel appears again.
            Assert.StartsWith("page /MainPage.xaml", shown);
            Assert.DoesNotContain("gridButtonPanel", shown);
        }

        /// <summary>
        /// Runs the commands with the server unreachable, until the device has shown the text (at most 15 s).
        /// </summary>
        private static string NoNetwork(string text, params string[] commands)
        {
            // The device is captured once so that every command, and the waits, run on the same
            // one while the server address is changed.
            PhoneDevice device = Phone.Device;
            // Port 0 lets the OS pick a free loopback port; stopping the listener leaves nothing
            // listening there, so requests to that address are refused.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Environment.SetEnvironmentVariable("QT_SERVER", "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/");
            probe.Stop();
            try
            {
                // Commands run in order and their printed output is joined; string.Concat
                // enumerates the lazy Select at once, inside the try.
                string output = string.Concat(commands.Select(device.Execute));
                // Waits up to 60 rounds of 0.25 s, about 15 s, for the text to appear in the
                // output.
                for (int i = 0; i < 60 && !output.Contains(text); i++)
                {
                    output += device.Execute("wait 0.25");
                }
                Assert.Contains(text, output);
                return output;
            }
            finally
            {
                // Runs even when the assert fails, so later tests reach the real server again.
                Environment.SetEnvironmentVariable("QT_SERVER", Phone.Server.BaseUrl);
            }
        }

        /// <summary>
        /// Starts the app on another run of the device program with that HOME and types the commands, where "until TEXT"
        /// waits (at most 15 s) until the device has shown the text; then quits and returns all it printed.
        /// </summary>
        private static string StartDevice(string home, params string[] commands)
        {
            // Path of this build's output relative to the tests folder, e.g. bin/Debug/x; the same
            // relative path under stubs/Phone/Device locates the device program built in the same
            // configuration.
            string build = Path.GetRelativePath(Path.Combine(Phone.Repo, "tests"), AppContext.BaseDirectory);
            // Uses the dotnet host from DOTNET_HOST_PATH when it is set, otherwise "dotnet" from
            // the PATH.
            ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", "\"" + Path.Combine(Phone.Repo, "stubs", "Phone", "Device", build, "Device.dll") + "\"");
            start.RedirectStandardInput = start.RedirectStandardOutput = true;
            // A separate HOME keeps this run's stored data apart; passing the same folder again
            // lets a later run see what the first one stored.
            start.Environment["HOME"] = home;
            start.Environment["QT_SERVER"] = Phone.Server.BaseUrl;
            using (Process device = Process.Start(start))
            {
                string output = "";
                foreach (string command in commands)
                {
                    // Plain commands are only written; their output is read later, at the next
                    // "until" or at the end.
                    if (!command.StartsWith("until "))
                    {
                        device.StandardInput.WriteLine(command);
                        continue;
                    }
                    // "until " is six characters, so the rest is the text to wait for.
                    string text = command.Substring(6);
                    for (int i = 0; i < 60 && !output.Contains(text); i++)
                    {
                        // "mark" is not a command, so the device answers "(unknown command:
                        // mark)"; reading up to that line collects exactly this round's output,
                        // including anything left from earlier plain commands, without blocking on
                        // a read.
                        device.StandardInput.WriteLine("wait 0.25\nscreen\nmark");
                        string line;
                        while ((line = device.StandardOutput.ReadLine()) != null && line != "(unknown command: mark)")
                        {
                            output += line + "\n";
                        }
                    }
                    Assert.Contains(text, output);
                }
                // Quitting and then reading to the end before WaitForExit keeps the child from
                // blocking on a full output pipe.
                device.StandardInput.WriteLine("quit");
                output += device.StandardOutput.ReadToEnd();
                device.WaitForExit();
                return output;
            }
        }

        private static string NewHome()
        {
            // A new unique folder, so a device started with it has no stored data.
            return Path.Combine(Phone.Home, "phone-" + Guid.NewGuid().ToString("N"));
        }
        #endregion

        #region Start and logon
        [Fact]
        public void StoredAutoLogonUserIsLoggedOnAtNextStart()
        {
            Register("13810000101");
            string home = NewHome();
            // The first run logs on and is expected to store the account for automatic logon in
            // this HOME.
            StartDevice(home, "until appbar menu", "tap butLogon", "wait 0.5", "type txtPhoneNumber 13810000101", "type pwdPassword " + Password, "tap butLogon", "until page /MainPage.xaml?Logon=true");
            // The second run uses the same HOME and never types the number, so seeing it in
            // settings means the stored account was logged on.
            string again = StartDevice(home, "until Grid gridTipMessage", "tap settings", "until labPhoneNumber \"13810000101\"");
            // Only the output from the last main page on is checked, since screens printed before
            // the automatic logon may still show the button panel.
            Assert.DoesNotContain("gridButtonPanel", again.Substring(again.LastIndexOf("page /MainPage.xaml")));
        }

        [Fact]
        public void LogOnWithNumberAndPassword()
        {
            Register("13810000103");
            string shown = Phone.Go("/Views/LogonPage.xaml") + Phone.Do("type txtPhoneNumber 13810000103", "screen");
            // With only the number typed, the Logon button stays disabled.
            Assert.Contains("Button butLogon \"Logon\" disabled", shown);
            Phone.Until("page /MainPage.xaml?Logon=true", "type pwdPassword " + Password, "tap butLogon");
            Assert.DoesNotContain("gridButtonPanel", Phone.Do("screen"));
        }

        [Fact]
        public void LogOnErrors_NotRegisteredWrongPasswordAndNoNetwork()
        {
            Register("13810000113");
            Phone.Go("/Views/LogonPage.xaml");
            Phone.Until(Box(MSGBOX_WND_MSGINFO, INFO_TIP_MSG_NOREGISTER), "type txtPhoneNumber 13810000199", "type pwdPassword " + Password, "tap butLogon");
            Phone.Until(Box(MSGBOX_WND_MSGERROR, ERR_TIP_MSG_PASSWORDERROR), "type txtPhoneNumber 13810000113", "type pwdPassword wrong999", "tap butLogon");
            // The number from the previous step is still typed, so only the password is entered
            // again.
            NoNetwork(Box(MSGBOX_WND_MSGINFO, WEIBOBING_MSG_NET_ERROR), "type pwdPassword " + Password, "tap butLogon");
            // After each failure the device stays on the logon page.
            Assert.StartsWith("page /Views/LogonPage.xaml", Phone.Do("wait 0.5", "screen"));
        }

        [Fact]
        public void ChooseTheCountryCodeFromLogonPage()
        {
            string shown = Phone.Go("/Views/LogonPage.xaml") + Phone.Do("tap butSelectLocation", "wait 0.5", "screen");
            Assert.Contains("page /Views/SelectionLocationPage.xaml?ParentPage=/Views/LogonPage.xaml", shown);
            Assert.Contains("ListBoxItem \"Japan\"", shown);
            shown = Phone.Do("tap Japan", "wait 0.5", "screen");
            // The chosen country returns its code to the logon page in the query, here 81 for
            // Japan.
            Assert.Contains("page /Views/LogonPage.xaml?SelectLocation=81", shown);
            Assert.Contains("Button butSelectLocation \"+81\"", shown);
        }

        [Fact]
        public void RecoverThePasswordBySms()
        {
            Register("13810000105");
            string shown = Phone.Go("/Views/LogonPage.xaml") + Phone.Do("type txtPhoneNumber 13810000105", "tap butForgotPassword", "wait 0.5", "screen");
            Assert.Contains("page /Views/GetPwdBackPage.xaml?PhoneNumber=13810000105", shown);
            shown = Phone.Until("page /Views/LogonPage.xaml?PhoneNumber=13810000105", "tap next");
            Assert.Contains(Box(MSGBOX_WND_MSGINFO, INFO_TIP_MSG_GETPASSWORD), shown);
            // The server sends the stored password itself by SMS, so its output must hold it.
            Assert.Contains("SMS to 13810000105: your QuickTransfer password is " + Password, Phone.ServerOutput.ToString());
        }

        [Fact]
        public void RecoverErrors_NotRegisteredTooManyRequestsAndNoNetwork()
        {
            Phone.Go("/Views/LogonPage.xaml");
            Phone.Until(Box(MSGBOX_WND_MSGINFO, INFO_TIP_MSG_NOREGISTER), "type txtPhoneNumber 13810000198", "tap butForgotPassword", "wait 0.5", "tap next");
            // After the not-registered answer, the number field is emptied.
            Assert.Contains("PhoneTextBox txtPhoneNumber \"\"", Phone.Do("screen"));
            Register("13810000115");
            Phone.Go("/Views/LogonPage.xaml?PhoneNumber=13810000115");
            // Four recoveries in a row succeed and return to the logon page; the fifth is expected
            // to be refused with the too-many-codes message.
            for (int i = 0; i < 4; i++)
            {
                Phone.Until("page /Views/LogonPage.xaml?PhoneNumber=13810000115", "tap butForgotPassword", "wait 0.5", "tap next");
            }
            Phone.Until(Box(MSGBOX_WND_MSGINFO, ERR_TIPMSG_MOREVERIFYCODE), "tap butForgotPassword", "wait 0.5", "tap next");
            NoNetwork(Box(MSGBOX_WND_MSGINFO, WEIBOBING_MSG_NET_ERROR), "tap next");
        }
        #endregion

        #region Registration
        [Fact]
        public void RegisterGetsACodeAWrongOneIsRefusedAndAResentOneAccepted()
        {
            // The config is global, so the shortened period is put back to 60 in the finally block
            // for the other tests.
            AllAdminConfigInfo config = GlobalConfigInstance.AdminConfigViewModel.AllAdminConfigInfo;
            // A 1 s period lets the resend button come back after "wait 2" instead of a minute.
            config.VerifyCodePeriod = 1;
            try
            {
                Phone.Go("/Views/LogonPage.xaml");
                Phone.Until("page /VerifyCodePage.xaml?PhoneNumber=13810000107&Location=86", "type txtPhoneNumber 13810000107", "tap butRegister");
                string first = Code("13810000107", 1);
                // Types a code sure to differ from the real one: 111111 when the sent code is
                // 000000, otherwise 000000.
                Phone.Until(Box(MSGBOX_WND_MSGERROR, ERR_TIPMSG_BADVERIFYCODE), "type txtVerifyCode " + (first == "000000" ? "111111" : "000000"), "tap next");
                // The newline makes this match only the line with nothing after the button's name,
                // not one carrying a caption or a disabled mark.
                Phone.Until("Button butResendCode\n", "wait 2");
                Phone.Do("tap butResendCode");
                // Code with count 2 waits for the resent SMS, so the newest code is typed.
                Phone.Until("page /Views/SetPasswordPage.xaml?PhoneNumber=13810000107&Location=86", "type txtVerifyCode " + Code("13810000107", 2), "tap next");
            }
            finally
            {
                config.VerifyCodePeriod = 60;
            }
        }

        [Fact]
        public void SetThePasswordThenFinishAndLogOn()
        {
            Phone.Go("/Views/LogonPage.xaml");
            Phone.Do("type txtPhoneNumber 13810000108", "tap butRegister");
            string shown = Phone.Until("page /Views/SetPasswordPage.xaml", "type txtVerifyCode " + Code("13810000108", 1), "tap next");
            // Next stays disabled until a password is typed.
            Assert.Contains("appbar button \"next\" disabled", shown);
            // a password may hold the query's own characters
            string password = "ab&c1234";
            // The expected query holds the escaped password, e.g. "ab&c1234" becomes "ab%26c1234",
            // so the & does not start a new parameter.
            shown = Phone.Until("page /Views/FinishRegisterPage.xaml?PhoneNumber=13810000108&Password=" + Uri.EscapeDataString(password), "type txtPassword " + password, "tap next");
            Assert.Contains("txtPhoneNumber \"13810000108\"", shown);
            Phone.Until("page /FirstGuidPage.xaml", "tap butLogon");
            // Back from the guide page to the main page; settings then shows the new number, so
            // registration also logged it on.
            Phone.Until("labPhoneNumber \"13810000108\"", "back", "tap settings");
        }
        #endregion

        #region Settings and profile
        [Fact]
        public void LogOutFromSettings()
        {
            LogOn(Shared);
            // Declining the confirmation leaves the settings page open.
            Assert.Contains(Box(MSGBOX_WND_MSGINFO, INFO_TIP_MSG_EXITLOGON), Phone.Do("tap settings", "wait 0.5", "answer cancel", "tap butLogout"));
            Assert.StartsWith("page /Views/SettingPage.xaml", Phone.Do("screen"));
            string shown = Phone.Do("tap butLogout", "wait 0.5", "screen");
            // The substring starts at the first page line, skipping message box lines printed
            // before the screen.
            Assert.StartsWith("page /MainPage.xaml?ExitLogon=true", shown.Substring(shown.IndexOf("page /")));
            Assert.Contains("Grid gridButtonPanel", shown);
            // After logging out, settings no longer offers a logout button.
            Assert.DoesNotContain("butLogout", Phone.Do("tap settings", "wait 0.5", "screen"));
        }

        [Fact]
        public void OpenSettingsFromTheMainPageMenu()
        {
            LogOn(Shared);
            string shown = Phone.Do("tap settings", "wait 0.5", "screen");
            Assert.StartsWith("page /Views/SettingPage.xaml", shown);
            Assert.Contains("Button butLogout", shown);
            // Going back from settings leaves the main page with Abort=true.
            Assert.StartsWith("page /MainPage.xaml?Abort=true", Phone.Do("back", "screen"));
        }

        [Fact]
        public void ProfileFromTheServerOnAnotherPhone()
        {
            LogOn("13810000146");
            Phone.Do("tap settings", "wait 1", "type txtUserName Neo46", "tap imgUserHead", "tap butPhotos");
            Phone.Do("photo " + Path.Combine(Phone.Home, "pictures", "sample_1.jpg"), "wait 1", "tap butOK", "wait 1");
            Phone.Until(Box("", SET_WND_EDIT_SUCCESS), "tap butEdit");
            // A second phone with a fresh HOME logs on and waits until the head image is 110x110,
            // meaning the uploaded photo came from the server.
            string shown = StartDevice(NewHome(), "until appbar menu", "tap butLogon", "wait 0.5", "type txtPhoneNumber 13810000146", "type pwdPassword " + Password, "tap butLogon",
                "until page /MainPage.xaml?Logon=true", "tap settings", "until imgUserHead src=110x110");
            // Only the last screen is checked, so the nickname and number come from the server's
            // profile.
            shown = shown.Substring(shown.LastIndexOf("page /"));
            Assert.Contains("labPhoneNumber \"13810000146\"", shown);
            Assert.Contains("txtUserName \"Neo46\"", shown);
            // without a nickname anywhere, the name the phone's contacts give the number
            LogOn("13900000003");
            Phone.Until("txtUserName \"Carol Wu\"", "tap settings");
        }

        [Fact]
        public void ChangeTheNickname()
        {
            LogOn("13810000147");
            bool named = false;
            // Sets the nickname directly on the server with the current certificate; the callback
            // flag tells Until when the request has finished.
            new SetAccountProtocol(VariableParam.m_CertigierID, 0, "Neo47", null, (resp, ex, text) => named = true).ProtocolRun();
            Phone.Until(() => named);
            Phone.Until("txtUserName \"Neo47\"", "tap settings");
            Phone.Until(Box("", SET_WND_EDIT_SUCCESS), "type txtUserName Trinity", "tap butEdit");
            // After a successful edit, no progress overlay is left on the screen.
            Assert.DoesNotContain("progressOverlay", Phone.Do("screen"));
            // The server's stored state must hold the new nickname.
            Assert.Contains("\"NickName\":\"Trinity\"", File.ReadAllText(Path.Combine(Phone.Home, "server", "state.json")));
        }

        [Fact]
        public void SendFeedback()
        {
            LogOn(Shared);
            // Commit stays disabled while the feedback text is empty.
            Assert.Contains("appbar button \"commit\" disabled", Phone.Do("tap settings", "wait 0.5", "tap butFeedback", "wait 0.5", "screen"));
            string shown = Phone.Until("page /Views/SettingPage.xaml", "type txtFeedback Pictures arrive fast", "tap commit");
            Assert.Contains(Box(MSGBOX_WND_MSGINFO, FEEDBACK_WND_TIP_OK), shown);
            // The server records feedback as the number, a colon and the text.
            Assert.Contains(Shared + ": Pictures arrive fast", File.ReadAllText(Path.Combine(Phone.Home, "server", "feedback.txt")));
        }

        [Fact]
        public void SettingsErrors_RefusedProfileAndNoNetworkForProfileNicknameAndFeedback()
        {
            LogOn(Shared);
            string cert = VariableParam.m_CertigierID;
            // An expired certificate makes the server refuse the profile request; the old value is
            // restored right after.
            VariableParam.m_CertigierID = "expired";
            Phone.Until(Box(MSGBOX_WND_MSGERROR, ERR_TIPMSG_PROTOCOLFAULT), "tap settings");
            VariableParam.m_CertigierID = cert;
            // Returns to the main page so the next "tap settings" opens the page again.
            Phone.Do("back");
            NoNetwork(Box(MSGBOX_WND_MSGINFO, WEIBOBING_MSG_NET_ERROR), "tap settings");
            NoNetwork(Box("", SET_WND_EDIT_FAILED), "type txtUserName Morpheus", "tap butEdit");
            NoNetwork(Box(MSGBOX_WND_MSGINFO, WEIBOBING_MSG_NET_ERROR), "tap butFeedback", "wait 0.5", "type txtFeedback offline", "tap commit");
            // A failed commit leaves the feedback page open.
            Assert.StartsWith("page /FeedbackPage.xaml", Phone.Do("screen"));
        }

        [Fact]
        public void PrivacyPageFromSettingsShowsTheHelpContent()
        {
            // Abort=true opens the main page without logging on first.
            string shown = Phone.Go("/MainPage.xaml?Abort=true") + Phone.Do("tap settings", "wait 0.5", "tap butPrivacy", "wait 0.5", "screen");
            Assert.Contains("page /PrivacyPage.xaml", shown);
            // The privacy page shows the help URL in its browser.
            Assert.Contains("WebBrowser webHelper url=" + HELP_WND_CONTENT_URL, shown);
        }

        [Fact]
        public void AboutPageShowsTheAppVersion()
        {
            string shown = Phone.Go("/MainPage.xaml?Abort=true") + Phone.Do("tap settings", "wait 0.5", "tap butAbout", "wait 0.5", "screen");
            Assert.Contains("page /AboutPage.xaml", shown);
            Assert.Contains("labVersion \"1.0.0.0\"", shown);
        }
        #endregion
    }
}
