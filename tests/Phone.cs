using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using QuickTransferServer;

namespace QuickTransferTests
{
    /// <summary>
    /// The phone the tests run on: one stand-in device running the app, in its own HOME (so its own isolated
    /// store), with a picture library, contacts and a social folder, against one server replacement on loopback.
    /// </summary>
    public static class Phone
    {
        #region Fields
        public static readonly string Home = Path.Combine(Path.GetTempPath(), "qt-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly StringWriter ServerOutput = new StringWriter();
        private static QtServer s_Server;
        private static PhoneDevice s_Device;

        /// <summary>
        /// What the device showed once the app had started.
        /// </summary>
        public static string StartScreen;
        #endregion

        #region Setup
        [ModuleInitializer]
        internal static void Init()
        {
            Environment.SetEnvironmentVariable("HOME", Home);
            Directory.CreateDirectory(Path.Combine(Home, "pictures"));
            File.Copy(Path.Combine(Repo, "stubs", "Phone", "SamplePictures", "sample_1.jpg"), Path.Combine(Home, "pictures", "sample_1.jpg"));
            File.WriteAllText(Path.Combine(Home, "contacts.txt"), "Bob Li;13900000002\nCarol Wu;13900000003\n");
            Environment.SetEnvironmentVariable("QT_PICTURES", Path.Combine(Home, "pictures"));
            Environment.SetEnvironmentVariable("QT_CONTACTS", Path.Combine(Home, "contacts.txt"));
            Environment.SetEnvironmentVariable("QT_SOCIAL", Path.Combine(Home, "social"));
        }

        public static string Repo
        {
            get
            {
                DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "QuickTransferV2.slnx")))
                {
                    dir = dir.Parent;
                }
                return dir.FullName;
            }
        }

        public static QtServer Server
        {
            get
            {
                if (s_Server == null)
                {
                    TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                    s_Server = new QtServer("127.0.0.1", port, 0, Path.Combine(Repo, "stubs", "Server", "data"), Path.Combine(Home, "server"), TextWriter.Synchronized(ServerOutput));
                }
                Environment.SetEnvironmentVariable("QT_SERVER", s_Server.BaseUrl);
                return s_Server;
            }
        }

        /// <summary>
        /// The device, started once as the phone starts the app: App, then the manifest's first page.
        /// </summary>
        public static PhoneDevice Device
        {
            get
            {
                if (Server != null && s_Device == null)
                {
                    s_Device = new PhoneDevice();
                    s_Device.Start(typeof(QuickTransferV2.App).Assembly);
                    StartScreen = Until("appbar menu", "screen");
                }
                return s_Device;
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Types the commands on the device and returns all it printed.
        /// </summary>
        public static string Do(params string[] commands)
        {
            string output = "";
            foreach (string command in commands)
            {
                output += Device.Execute(command);
            }
            return output;
        }

        /// <summary>
        /// Types the commands, then waits (at most 15 s) until the device has shown the text; returns all it printed.
        /// </summary>
        public static string Until(string text, params string[] commands)
        {
            string output = Do(commands);
            for (int i = 0; i < 60 && !output.Contains(text); i++)
            {
                output += Do("wait 0.25", "screen");
            }
            Assert.True(output.Contains(text), "Not found: " + text + "\n" + output);
            return output;
        }

        /// <summary>
        /// Lets the phone run until the condition holds (at most 15 s).
        /// </summary>
        public static void Until(Func<bool> done)
        {
            for (int i = 0; i < 60 && !done(); i++)
            {
                Do("wait 0.25");
            }
            Assert.True(done());
        }

        /// <summary>
        /// Goes to a page the way the app's own code does, through the root frame; then waits half a second, or until
        /// the device has shown the text.
        /// </summary>
        public static string Go(string uri, string until = null)
        {
            Assert.NotNull(Device);
            Deployment.Current.Dispatcher.BeginInvoke(() => ((QuickTransferV2.App)Application.Current).RootFrame.Navigate(new Uri(uri, UriKind.Relative)));
            return until == null ? Do("wait 0.5") : Until(until, "wait 0.1");
        }

        /// <summary>
        /// The last verify code the server sent by SMS to the number.
        /// </summary>
        public static string LastCode(string phone)
        {
            MatchCollection found = Regex.Matches(ServerOutput.ToString(), "SMS to " + phone + ": your verify code is (\\d+)");
            for (int i = 0; found.Count == 0 && i < 40; i++)
            {
                Do("wait 0.25");
                found = Regex.Matches(ServerOutput.ToString(), "SMS to " + phone + ": your verify code is (\\d+)");
            }
            Assert.NotEmpty(found);
            return found[found.Count - 1].Groups[1].Value;
        }

        /// <summary>
        /// Registers the number on the device as a user does: LogonPage's register button, the verify code from the
        /// SMS, the password, then logon from FinishRegisterPage.
        /// </summary>
        public static string Register(string phone, string password)
        {
            string output = Go("/Views/LogonPage.xaml") + Until("page /VerifyCodePage.xaml", "type txtPhoneNumber " + phone, "tap butRegister");
            output += Until("page /Views/SetPasswordPage.xaml", "type txtVerifyCode " + LastCode(phone), "tap next");
            output += Until("page /Views/FinishRegisterPage.xaml", "type txtPassword " + password, "tap next");
            return output + Until("page /FirstGuidPage.xaml", "tap butLogon");
        }

        /// <summary>
        /// Logs on through LogonPage as a user does.
        /// </summary>
        public static string LogOn(string phone, string password)
        {
            return Go("/Views/LogonPage.xaml") + Until("page /MainPage.xaml?Logon=true", "type txtPhoneNumber " + phone, "type pwdPassword " + password, "tap butLogon");
        }
        #endregion
    }
}
