// The stand-in device (not a Silverlight type): starts the app as the phone would (App, manifest's first page) on the UI thread
// it owns, then runs typed commands (screen, tap, hold, doubletap, type, key, select, swipe, flick, back, photo, answer, wait, quit).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace System.Windows
{
    public class PhoneDevice
    {
        #region Fields
        private static readonly TimeSpan s_Settle = TimeSpan.FromMilliseconds(200);
        private PhoneApplicationFrame m_Frame;
        #endregion

        #region Properties
        public bool Closed { get; private set; }
        #endregion

        #region Methods
        public static int Run(Assembly appAssembly, TextReader input, TextWriter output)
        {
            PhoneHost.Out = output;
            PhoneDevice device = new PhoneDevice();
            device.Start(appAssembly);
            string line;
            while (!device.Closed && (line = input.ReadLine()) != null)
                device.Execute(line);
            return 0;
        }

        public void Start(Assembly appAssembly)
        {
            Dispatcher.Current.BindToCurrentThread();
            Application app = (Application)Activator.CreateInstance(appAssembly.GetTypes().First(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract));
            m_Frame = app.RootVisual as PhoneApplicationFrame ?? PhoneApplicationFrame.s_Last ?? new PhoneApplicationFrame();
            if (app.RootVisual == null)
                app.RootVisual = m_Frame;
            using (StreamReader reader = new StreamReader(appAssembly.GetManifestResourceStream("Properties/WMAppManifest.xml")))
            {
                string page = Regex.Match(reader.ReadToEnd(), "NavigationPage\\s*=\\s*\"/?([^\"]+)\"").Groups[1].Value;
                m_Frame.Navigate(new Uri("/" + page, UriKind.Relative));
            }
            Settle(s_Settle);
        }

        private void Settle(TimeSpan span)
        {
            try
            {
                Dispatcher.Current.PumpFor(span);
            }
            catch (Exception e)
            {
                PhoneHost.Print("(unhandled exception: " + (Environment.GetEnvironmentVariable("QT_TRACE") != null ? e.ToString() : e.GetType().Name + ": " + e.Message) + ")");
            }
        }

        public string Execute(string commandLine)
        {
            TextWriter real = PhoneHost.Out;
            StringWriter captured = new StringWriter();
            PhoneHost.Out = captured;
            try
            {
                Dispatcher.Current.Invoke(() => Command(commandLine.Trim()));
            }
            catch (Exception e)
            {
                PhoneHost.Print("(unhandled exception: " + (Environment.GetEnvironmentVariable("QT_TRACE") != null ? e.ToString() : e.GetType().Name + ": " + e.Message) + ")");
            }
            if (!Closed)
                Settle(s_Settle);
            PhoneHost.Out = real;
            string text = captured.ToString();
            real.Write(text);
            real.Flush();
            return text;
        }

        private void Command(string line)
        {
            if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                return;
            string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = parts[0].ToLowerInvariant();
            string arg = parts.Length > 1 ? parts[1] : null;
            string rest = parts.Length > 2 ? parts[2] : "";
            switch (verb)
            {
                case "screen":
                    PhoneHost.Print(Screen().TrimEnd());
                    return;
                case "answer":
                    lock (PhoneHost.Answers)
                    {
                        PhoneHost.Answers.Enqueue(!string.Equals(arg, "cancel", StringComparison.OrdinalIgnoreCase));
                    }
                    return;
                case "wait":
                    Settle(TimeSpan.FromSeconds(double.Parse(arg ?? "1", Globalization.CultureInfo.InvariantCulture)));
                    return;
                case "back":
                    if (!m_Frame.HandleBackKey())
                        Quit();
                    return;
                case "quit":
                    Quit();
                    return;
                case "photo":
                    Action<string> pending = PhoneHost.PendingPhoto;
                    PhoneHost.PendingPhoto = null;
                    if (pending == null)
                        PhoneHost.Print("(no camera or photo chooser is waiting)");
                    else
                        pending(string.Equals(arg, "cancel", StringComparison.OrdinalIgnoreCase) ? null : Path.GetFullPath(line.Substring(line.IndexOf(' ') + 1).Trim()));
                    return;
            }
            if (arg == null)
            {
                PhoneHost.Print("(unknown command: " + line + ")");
                return;
            }
            if (verb == "tap" && TapAppBar(line.Substring(line.IndexOf(' ') + 1).Trim()))
                return;
            UIElement target = Find(arg);
            if (target == null)
            {
                PhoneHost.Print("(no visible element " + arg + ")");
                return;
            }
            Control control = target as Control;
            if (control != null && !control.IsEnabled && verb != "screen")
            {
                PhoneHost.Print("(" + arg + " is disabled)");
                return;
            }
            GestureListener listener = GestureService.GetGestureListener(target);
            switch (verb)
            {
                case "tap":
                    SelectContainer(target);
                    if (target is ButtonBase)
                    {
                        ((ButtonBase)target).Focus();
                        ((ButtonBase)target).PerformClick();
                    }
                    else
                    {
                        target.RaiseTap();
                        if (listener != null)
                            listener.RaiseTap(target);
                    }
                    break;
                case "hold":
                    target.RaiseHold();
                    if (listener != null)
                        listener.RaiseHold(target);
                    break;
                case "doubletap":
                    target.RaiseDoubleTap();
                    if (listener != null)
                        listener.RaiseDoubleTap(target);
                    break;
                case "type":
                    Type(target, rest);
                    break;
                case "key":
                    target.RaiseKey(string.Equals(rest, "enter", StringComparison.OrdinalIgnoreCase) ? Key.Enter : (Key)Enum.Parse(typeof(Key), rest, true));
                    break;
                case "select":
                    Selector selector = target as Selector;
                    if (selector != null)
                        selector.SelectedIndex = int.Parse(rest);
                    else if (target is MultiselectList)
                        ((MultiselectItem)((MultiselectList)target).ItemContainerGenerator.ContainerFromIndex(int.Parse(rest))).IsSelected ^= true;
                    else
                        target.GetType().GetProperty("SelectedIndex").SetValue(target, int.Parse(rest));
                    break;
                case "swipe":
                    bool left = string.Equals(rest, "left", StringComparison.OrdinalIgnoreCase);
                    Pivot pivot = target as Pivot;
                    if (pivot != null && pivot.Items.Count > 0)
                        pivot.SelectedIndex = (pivot.SelectedIndex + (left ? 1 : pivot.Items.Count - 1)) % pivot.Items.Count;
                    // One gesture with fixed offsets (240 sideways here, 400 up or down for flick)
                    // stands in for the stream of many small touch deltas that a real screen
                    // produces.
                    Drag(target, listener, left ? -240 : 240, 0);
                    break;
                case "flick":
                    Drag(target, listener, 0, string.Equals(rest, "up", StringComparison.OrdinalIgnoreCase) ? -400 : 400);
                    break;
                default:
                    PhoneHost.Print("(unknown command: " + line + ")");
                    break;
            }
        }

        private static void Drag(UIElement target, GestureListener listener, double h, double v)
        {
            target.RaiseManipulation(new Point(h, v));
            if (listener != null)
            {
                listener.RaiseDragCompleted(target, h, v, h * 10, v * 10);
                listener.RaiseFlick(target, h * 10, v * 10);
            }
        }

        private static void Type(UIElement target, string text)
        {
            Control control = target as Control;
            if (control != null)
                control.Focus();
            if (target is PasswordBox)
                ((PasswordBox)target).Password = text;
            else if (target is TextBox)
            {
                ((TextBox)target).Text = text;
                ((TextBox)target).SelectionStart = text.Length;
            }
            else
                target.GetType().GetProperty("Text").SetValue(target, text);
        }

        private static void SelectContainer(UIElement target)
        {
            for (UIElement e = target; e != null; e = e.m_Parent as UIElement)
            {
                Selector selector = e.m_Parent as Selector;
                if (selector != null && !(selector is Pivot))
                {
                    selector.SelectedIndex = selector.IndexOfContainer(e);
                    return;
                }
            }
        }

        private void Quit()
        {
            Closed = true;
            PhoneHost.Print("(app closed)");
        }

        private IApplicationBar AppBar
        {
            get
            {
                PhoneApplicationPage page = m_Frame.Content as PhoneApplicationPage;
                return page == null || page.ApplicationBar == null || !page.ApplicationBar.IsVisible ? null : page.ApplicationBar;
            }
        }

        private bool TapAppBar(string text)
        {
            IApplicationBar bar = AppBar;
            if (bar == null || Find(text) != null)
                return false;
            ApplicationBarMenuItem item = bar.Buttons.OfType<ApplicationBarMenuItem>().Concat(bar.MenuItems.OfType<ApplicationBarMenuItem>())
                .FirstOrDefault(i => string.Equals(i.Text, text, StringComparison.OrdinalIgnoreCase));
            if (item == null)
                return false;
            if (!item.IsEnabled)
                PhoneHost.Print("(" + text + " is disabled)");
            else
                item.PerformClick();
            return true;
        }

        private IEnumerable<UIElement> Roots()
        {
            List<Popup> popups;
            lock (Popup.s_Open)
            {
                popups = Popup.s_Open.ToList();
            }
            popups.Reverse();
            foreach (Popup p in popups)
                yield return p;
            if (m_Frame.Content is UIElement)
                yield return (UIElement)m_Frame.Content;
        }

        public UIElement Find(string name)
        {
            int index = 0;
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index))
                name = name.Substring(0, hash);
            List<UIElement> all = Roots().SelectMany(Visible).ToList();
            List<UIElement> named = all.Where(e => e is FrameworkElement && ((FrameworkElement)e).Name == name).ToList();
            if (named.Count == 0)
                named = all.Where(e => Label(e) == name).ToList();
            if (named.Count == 0)
                named = all.Where(e => e.GetType().Name == name).ToList();
            return index < named.Count ? named[index] : null;
        }

        private static IEnumerable<UIElement> Visible(UIElement e)
        {
            if (e.Visibility != Visibility.Visible)
                yield break;
            yield return e;
            foreach (UIElement child in Children(e))
            {
                foreach (UIElement d in Visible(child))
                    yield return d;
            }
        }

        private static IEnumerable<UIElement> Children(UIElement e)
        {
            Pivot pivot = e as Pivot;
            if (pivot != null)
            {
                DependencyObject selected = pivot.ItemContainerGenerator.ContainerFromIndex(pivot.SelectedIndex);
                return selected is UIElement ? new[] { (UIElement)selected } : new UIElement[0];
            }
            return e.GetVisualChildren();
        }

        private static string Label(UIElement e)
        {
            TextBlock block = e as TextBlock;
            if (block != null)
                return block.Text;
            ContentControl cc = e as ContentControl;
            return cc != null && cc.ContentTemplate == null && cc.Content != null && !(cc.Content is UIElement) ? cc.Content.ToString() : null;
        }

        public string Screen()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("page " + (m_Frame.CurrentSource == null ? "(none)" : m_Frame.CurrentSource.OriginalString));
            if (m_Frame.Content is UIElement)
                Dump(sb, (UIElement)m_Frame.Content, 1);
            IApplicationBar bar = AppBar;
            if (bar != null)
            {
                foreach (ApplicationBarMenuItem item in bar.Buttons.OfType<ApplicationBarMenuItem>())
                    sb.AppendLine("appbar button \"" + item.Text + "\"" + (item.IsEnabled ? "" : " disabled"));
                foreach (ApplicationBarMenuItem item in bar.MenuItems.OfType<ApplicationBarMenuItem>())
                    sb.AppendLine("appbar menu \"" + item.Text + "\"" + (item.IsEnabled ? "" : " disabled"));
            }
            lock (Popup.s_Open)
            {
                foreach (Popup p in Popup.s_Open)
                {
                    sb.AppendLine("popup");
                    if (p.Child != null)
                        Dump(sb, p.Child, 1);
                }
            }
            return sb.ToString();
        }

        private static void Dump(StringBuilder sb, UIElement e, int depth)
        {
            if (e.Visibility != Visibility.Visible)
                return;
            FrameworkElement fe = e as FrameworkElement;
            string name = fe == null ? null : fe.Name;
            string state = State(e);
            bool layout = e is Panel || e is Border || e.GetType() == typeof(ContentControl) || e is Shapes.Shape || e.GetType() == typeof(ScrollViewer) || e is ListBoxItem;
            bool print = !layout || !string.IsNullOrEmpty(name) || state.Length > 0;
            if (print)
            {
                sb.Append(' ', depth * 2).Append(e.GetType().Name);
                if (!string.IsNullOrEmpty(name))
                    sb.Append(' ').Append(name);
                sb.AppendLine(state);
            }
            foreach (UIElement child in e is Pivot ? ((Pivot)e).Headers().Concat(Children(e)) : Children(e))
                Dump(sb, child, print ? depth + 1 : depth);
        }

        private static string State(UIElement e)
        {
            StringBuilder s = new StringBuilder();
            string label = e is PasswordBox ? (((PasswordBox)e).Password.Length > 0 ? "***" : "") : e is TextBox ? ((TextBox)e).Text : Label(e);
            PropertyInfo text = e is TextBox || e is TextBlock ? null : e.GetType().GetProperty("Text", typeof(string));
            if (label == null && text != null)
                label = (string)text.GetValue(e);
            if (label != null && (label.Length > 0 || e is TextBox || e is PasswordBox || text != null))
                s.Append(" \"").Append(label.Replace("\r", "").Replace("\n", "\\n")).Append('"');
            ToggleButton toggle = e as ToggleButton;
            if (toggle != null)
                s.Append(toggle.IsChecked == true ? " [x]" : toggle.IsChecked == false ? " [ ]" : " [-]");
            if (e.Opacity == 0)
                s.Append(" transparent");
            if (e is Control && !((Control)e).IsEnabled)
                s.Append(" disabled");
            Image image = e as Image;
            if (image != null && image.Source != null)
            {
                BitmapImage bitmap = image.Source as BitmapImage;
                BitmapSource source = image.Source as BitmapSource;
                s.Append(" src=").Append(bitmap != null && bitmap.UriSource != null ? bitmap.UriSource.OriginalString : source != null ? source.PixelWidth + "x" + source.PixelHeight : "image");
            }
            WebBrowser browser = e as WebBrowser;
            if (browser != null && browser.Source != null)
                s.Append(" url=").Append(browser.Source.OriginalString);
            Selector selector = e as Selector;
            if (selector != null)
                s.Append(" items=").Append(selector.Items.Count).Append(" selected=").Append(selector.SelectedIndex);
            return s.ToString();
        }
        #endregion
    }
}
