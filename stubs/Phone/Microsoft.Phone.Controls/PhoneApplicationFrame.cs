// Stands in for the phone's Microsoft.Phone.Controls.PhoneApplicationFrame: maps page URIs to page classes (via the packed XAML's
// x:Class, else the class named like the file), keeps the back stack and calls the page navigation overrides. Navigations run
// on the UI dispatcher, as on the phone; a page reads its query values unescaped.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : ContentControl
    {
        #region Fields
        internal static PhoneApplicationFrame s_Last;
        private readonly List<JournalEntry> m_BackStack = new List<JournalEntry>();
        private readonly NavigationService m_Service;
        #endregion

        public PhoneApplicationFrame()
        {
            m_Service = new NavigationService(this);
            s_Last = this;
        }

        #region Properties
        public bool CanGoBack
        {
            get { return m_BackStack.Count > 0; }
        }

        public IEnumerable<JournalEntry> BackStack
        {
            get { return Enumerable.Reverse(m_BackStack).ToList(); }
        }

        public Uri CurrentSource { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Always returns true, even when the page later turns out not to exist.
        /// </summary>
        public bool Navigate(Uri source)
        {
            Dispatcher.BeginInvoke(() => DoNavigate(source, NavigationMode.New, null));
            return true;
        }

        public void GoBack()
        {
            if (m_BackStack.Count == 0)
                throw new InvalidOperationException("Cannot go back: the back stack is empty.");
            Dispatcher.BeginInvoke(() =>
            {
                if (m_BackStack.Count > 0)
                {
                    JournalEntry entry = m_BackStack[m_BackStack.Count - 1];
                    DoNavigate(entry.Source, NavigationMode.Back, entry);
                }
            });
        }

        public JournalEntry RemoveBackEntry()
        {
            if (m_BackStack.Count == 0)
                return null;
            JournalEntry entry = m_BackStack[m_BackStack.Count - 1];
            m_BackStack.RemoveAt(m_BackStack.Count - 1);
            return entry;
        }

        /// <summary>
        /// The phone's frame also raises Navigating, Navigated and NavigationFailed events; this
        /// stub raises none and only calls the page overrides.
        /// </summary>
        internal bool DoNavigate(Uri uri, NavigationMode mode, JournalEntry entry)
        {
            Page current = Content as Page;
            NavigatingCancelEventArgs navigating = new NavigatingCancelEventArgs(uri, mode);
            if (current != null)
                current.OnNavigatingFrom(navigating);
            if (navigating.Cancel)
                return false;
            Page page = entry != null && entry.Page is Page ? (Page)entry.Page : CreatePage(uri);
            NavigationEventArgs args = new NavigationEventArgs(page, uri) { NavigationMode = mode };
            if (current != null)
            {
                current.OnNavigatedFrom(args);
                current.Unload();
                if (mode == NavigationMode.New)
                {
                    m_BackStack.Add(new JournalEntry { Source = CurrentSource, Page = current });
                }
            }
            if (mode == NavigationMode.Back && m_BackStack.Count > 0)
                m_BackStack.RemoveAt(m_BackStack.Count - 1);
            page.NavigationService = m_Service;
            page.NavigationContext = new NavigationContext(ParseQuery(uri));
            CurrentSource = uri;
            Content = page;
            page.OnNavigatedTo(args);
            page.RaiseLoaded();
            return true;
        }

        internal static Dictionary<string, string> ParseQuery(Uri uri)
        {
            Dictionary<string, string> query = new Dictionary<string, string>();
            string s = uri.OriginalString;
            int q = s.IndexOf('?');
            if (q >= 0)
            {
                foreach (string pair in s.Substring(q + 1).Split('&'))
                {
                    if (pair.Length > 0)
                    {
                        int eq = pair.IndexOf('=');
                        query[eq < 0 ? pair : pair.Substring(0, eq)] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
                    }
                }
            }
            return query;
        }

        internal static Page CreatePage(Uri uri)
        {
            Assembly asm;
            string path = Application.ResolveResource(uri, null, out asm);
            Type type = null;
            Stream xaml = asm == null ? null : asm.GetManifestResourceStream(path);
            if (xaml != null)
            {
                using (StreamReader reader = new StreamReader(xaml))
                {
                    Match m = Regex.Match(reader.ReadToEnd(), "x:Class\\s*=\\s*\"([^\"]+)\"");
                    if (m.Success)
                        type = asm.GetType(m.Groups[1].Value);
                }
            }
            if (type == null && asm != null)
            {
                string name = Path.GetFileNameWithoutExtension(path);
                type = asm.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Page).IsAssignableFrom(t));
            }
            if (type == null)
                throw new InvalidOperationException("No page found for " + uri);
            try
            {
                return (Page)Activator.CreateInstance(type);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Not on the phone's class. On the phone, an uncancelled back press with an empty back
        /// stack closes the app; here it returns false.
        /// </summary>
        public bool HandleBackKey()
        {
            PhoneApplicationPage page = Content as PhoneApplicationPage;
            CancelEventArgs e = new CancelEventArgs();
            if (page != null)
                page.RaiseBackKeyPress(e);
            if (e.Cancel)
                return true;
            if (CanGoBack)
            {
                GoBack();
                return true;
            }
            return false;
        }
        #endregion
    }
}
