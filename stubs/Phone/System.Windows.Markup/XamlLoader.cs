// Part of the Application.LoadComponent stand-in (not a Silverlight type): the runtime XAML reader that builds the element tree
// onto a root object (elements, converted attribute values, content/property elements, attached properties, x:Name scopes,
// resources, events wired to the root, {StaticResource}, {Binding}, templates).
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    public static class XamlLoader
    {
        #region Fields
        private const string PresentationNs = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const string XNs = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string[] s_Namespaces = { "System.Windows", "System.Windows.Controls", "System.Windows.Controls.Primitives",
            "System.Windows.Media", "System.Windows.Media.Animation", "System.Windows.Media.Imaging", "System.Windows.Shapes",
            "System.Windows.Data", "System.Windows.Input", "System.Windows.Documents", "System.Windows.Navigation" };
        private static readonly ConcurrentDictionary<string, Type> s_Types = new ConcurrentDictionary<string, Type>();
        #endregion

        private class Context
        {
            public object Root;
            public Dictionary<string, object> Names;
            public FrameworkElement Scope;
            public List<object> Stack = new List<object>();
        }

        #region Methods
        public static object Load(object root, Stream xaml)
        {
            XElement element = XDocument.Load(xaml, LoadOptions.SetLineInfo).Root;
            if (root == null)
                root = Activator.CreateInstance(ResolveType(element.Name, element));
            Context ctx = new Context { Root = root, Names = new Dictionary<string, object>(), Scope = root as FrameworkElement };
            if (ctx.Scope != null)
                ctx.Scope.m_NameScope = ctx.Names;
            Fill(root, element, ctx);
            return root;
        }

        internal static DependencyObject LoadTemplate(FrameworkTemplate template)
        {
            Context ctx = new Context { Root = template.m_Root, Names = new Dictionary<string, object>(), Scope = template.m_Scope };
            if (template.m_Scope != null)
                ctx.Stack.Add(template.m_Scope);
            object result = Create(template.m_Xaml, ctx);
            FrameworkElement fe = result as FrameworkElement;
            if (fe != null)
                fe.m_NameScope = ctx.Names;
            return result as DependencyObject;
        }

        private static Exception Error(XElement e, string message, Exception inner = null)
        {
            return new XamlParseException(message + (e == null ? "" : " [Line: " + ((Xml.IXmlLineInfo)e).LineNumber + "]"), inner);
        }

        internal static Type ResolveType(XName name, XElement at)
        {
            string ns = name.NamespaceName;
            Type found = s_Types.GetOrAdd(ns + "|" + name.LocalName, key =>
            {
                if (!ns.StartsWith("clr-namespace:", StringComparison.Ordinal))
                    return ns == PresentationNs || ns == "" ? s_Namespaces.Select(n => typeof(XamlLoader).Assembly.GetType(n + "." + name.LocalName)).FirstOrDefault(t => t != null) : null;
                string[] parts = ns.Substring(14).Split(';');
                string full = parts[0].Trim() + "." + name.LocalName;
                Assembly named = parts.Length > 1 ? Application.FindAssembly(parts[1].Substring(parts[1].IndexOf('=') + 1).Trim()) : null;
                return AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(full)).FirstOrDefault(t => t != null) ?? (named == null ? null : named.GetType(full));
            });
            if (found == null)
                throw Error(at, "Unknown XAML type " + name.LocalName + " in " + ns);
            return found;
        }

        private static object Create(XElement e, Context ctx)
        {
            Type type = ResolveType(e.Name, e);
            object obj;
            try
            {
                obj = Activator.CreateInstance(type);
            }
            catch (Exception ex)
            {
                throw Error(e, "Cannot create " + type.FullName, ex is TargetInvocationException ? ex.InnerException : ex);
            }
            FrameworkTemplate template = obj as FrameworkTemplate;
            if (template != null)
            {
                template.m_Xaml = e.Elements().FirstOrDefault(c => !c.Name.LocalName.Contains("."));
                template.m_Root = ctx.Root;
                template.m_Scope = ctx.Scope;
                return obj;
            }
            Fill(obj, e, ctx);
            return obj;
        }

        private static void Fill(object obj, XElement e, Context ctx)
        {
            Storyboard storyboard = obj as Storyboard;
            if (storyboard != null)
                storyboard.m_Scope = ctx.Scope;
            ctx.Stack.Add(obj);
            string name = (string)e.Attribute(XName.Get("Name", XNs)) ?? (string)e.Attribute("Name");
            if (name != null)
            {
                ctx.Names[name] = obj;
                FrameworkElement fe = obj as FrameworkElement;
                if (fe != null)
                    fe.Name = name;
            }
            foreach (XElement child in e.Elements())
            {
                if (child.Name.LocalName.Contains(".") && child.Name.LocalName.EndsWith(".Resources", StringComparison.Ordinal))
                    SetPropertyElement(obj, child, ctx);
            }
            foreach (XAttribute a in e.Attributes())
            {
                if (a.IsNamespaceDeclaration || a.Name.NamespaceName == XNs || IsIgnorable(a.Name.NamespaceName) || a.Name.LocalName == "Name")
                    continue;
                try
                {
                    SetAttribute(obj, a, ctx);
                }
                catch (XamlParseException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw Error(e, "Cannot set " + a.Name.LocalName + "=\"" + a.Value + "\" on " + obj.GetType().Name + ": " + ex.Message, ex);
                }
            }
            foreach (XNode node in e.Nodes())
            {
                XElement child = node as XElement;
                if (child != null && IsIgnorable(child.Name.NamespaceName))
                    continue;
                if (child != null && child.Name.LocalName.Contains("."))
                {
                    if (!child.Name.LocalName.EndsWith(".Resources", StringComparison.Ordinal))
                        SetPropertyElement(obj, child, ctx);
                }
                else if (child != null)
                    AddContent(obj, Create(child, ctx), child);
                else if (node is XText && ((XText)node).Value.Trim().Length > 0)
                    AddContent(obj, ((XText)node).Value.Trim(), e);
            }
            ctx.Stack.RemoveAt(ctx.Stack.Count - 1);
        }

        private static bool IsIgnorable(string ns)
        {
            // Elements and attributes in these namespaces are always skipped, whether or not
            // mc:Ignorable names them. Silverlight skips only the namespaces it lists.
            return ns.StartsWith("http://schemas.microsoft.com/expression", StringComparison.Ordinal) || ns.StartsWith("http://schemas.openxmlformats.org", StringComparison.Ordinal);
        }

        private static PropertyInfo FindProperty(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null)
                    return p;
            }
            return null;
        }

        private static void SetAttribute(object obj, XAttribute a, Context ctx)
        {
            string local = a.Name.LocalName;
            int dot = local.IndexOf('.');
            if (dot > 0)
            {
                Type owner = ResolveType(XName.Get(local.Substring(0, dot), a.Name.NamespaceName == "" ? PresentationNs : a.Name.NamespaceName), a.Parent);
                string prop = local.Substring(dot + 1);
                if (!owner.IsInstanceOfType(obj) || FindProperty(obj.GetType(), prop) == null)
                {
                    SetAttached(obj, owner, prop, ProvideValue(obj, null, a.Value, a.Parent, ctx), a.Parent);
                    return;
                }
                local = prop;
            }
            EventInfo ev = obj.GetType().GetEvent(local);
            if (ev != null)
            {
                ev.AddEventHandler(obj, MakeHandler(ev.EventHandlerType, ctx.Root, a.Value, a.Parent));
                return;
            }
            PropertyInfo p = FindProperty(obj.GetType(), local);
            if (p == null)
                throw Error(a.Parent, "Unknown member " + local + " on " + obj.GetType().Name);
            if (a.Value.StartsWith("{Binding", StringComparison.Ordinal) && obj is FrameworkElement)
            {
                BindingExpression.Attach((FrameworkElement)obj, p, ParseBinding(a.Value, a.Parent, ctx));
                return;
            }
            object value = ProvideValue(obj, p.PropertyType, a.Value, a.Parent, ctx);
            if (p.PropertyType == typeof(Type) && value is string)
                value = ResolveTypeName((string)value, a.Parent);
            p.SetValue(obj, ConvertValue(value, p.PropertyType));
        }

        private static Delegate MakeHandler(Type handlerType, object root, string method, XElement at)
        {
            for (Type t = root == null ? null : root.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == method)
                    {
                        Delegate d = Delegate.CreateDelegate(handlerType, root, m, false);
                        if (d != null)
                            return d;
                    }
                }
            }
            throw Error(at, "No handler " + method + " matching " + handlerType.Name + " on " + (root == null ? "null" : root.GetType().Name));
        }

        private static void SetAttached(object obj, Type owner, string prop, object value, XElement at)
        {
            MethodInfo setter = owner.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == "Set" + prop && m.GetParameters().Length == 2);
            if (setter != null)
            {
                setter.Invoke(null, new[] { obj, ConvertValue(value, setter.GetParameters()[1].ParameterType) });
                return;
            }
            FieldInfo field = owner.GetField(prop + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            DependencyObject d = obj as DependencyObject;
            if (field == null || d == null)
                throw Error(at, "Unknown attached property " + owner.Name + "." + prop);
            DependencyProperty dp = (DependencyProperty)field.GetValue(null);
            d.SetValue(dp, ConvertValue(value, dp.PropertyType));
        }

        private static void SetPropertyElement(object obj, XElement pe, Context ctx)
        {
            string local = pe.Name.LocalName;
            int dot = local.IndexOf('.');
            Type owner = ResolveType(XName.Get(local.Substring(0, dot), pe.Name.NamespaceName), pe);
            string prop = local.Substring(dot + 1);
            PropertyInfo p = owner.IsInstanceOfType(obj) ? FindProperty(obj.GetType(), prop) : null;
            List<object> values = new List<object>();
            ctx.Stack.Add(obj);
            foreach (XElement child in pe.Elements())
                values.Add(Create(child, ctx));
            ctx.Stack.RemoveAt(ctx.Stack.Count - 1);
            if (values.Count == 0 && pe.Value.Trim().Length > 0)
                values.Add(pe.Value.Trim());
            if (p == null)
            {
                foreach (object v in values)
                    SetAttached(obj, owner, prop, v, pe);
                return;
            }
            object current = p.CanRead ? p.GetValue(obj) : null;
            ResourceDictionary dict = current as ResourceDictionary;
            if (dict != null)
            {
                int i = 0;
                foreach (XElement child in pe.Elements())
                {
                    object v = values[i++];
                    if (v is ResourceDictionary && values.Count == 1)
                    {
                        p.SetValue(obj, v);
                        break;
                    }
                    dict[ResourceKey(child, v)] = v;
                }
                return;
            }
            if (current != null && !(current is string) && (values.Count != 1 || !p.PropertyType.IsInstanceOfType(values[0]) || !p.CanWrite) && AddTo(current, values))
                return;
            if (values.Count > 0)
                p.SetValue(obj, ConvertValue(values[0], p.PropertyType));
        }

        private static string ResourceKey(XElement e, object value)
        {
            // A Style with no key is keyed by its TargetType's name as a string, where Silverlight
            // keys an implicit style by the Type itself.
            return (string)e.Attribute(XName.Get("Key", XNs)) ?? (string)e.Attribute(XName.Get("Name", XNs)) ?? (value is Style && ((Style)value).TargetType != null ? ((Style)value).TargetType.Name : null);
        }

        private static bool AddTo(object collection, List<object> values)
        {
            IList list = collection as IList;
            MethodInfo add = list == null ? collection.GetType().GetMethods().FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1) : null;
            if (list == null && add == null)
                return false;
            foreach (object v in values)
            {
                if (list != null)
                    list.Add(v);
                else
                {
                    add.Invoke(collection, new[] { v });
                }
            }
            return true;
        }

        private static void AddContent(object obj, object value, XElement at)
        {
            ResourceDictionary dict = obj as ResourceDictionary;
            if (dict != null)
            {
                dict[ResourceKey(at, value)] = value;
                return;
            }
            ContentPropertyAttribute cp = (ContentPropertyAttribute)Attribute.GetCustomAttribute(obj.GetType(), typeof(ContentPropertyAttribute), true);
            if (cp == null)
            {
                if (!AddTo(obj, new List<object> { value }))
                    throw Error(at, obj.GetType().Name + " takes no content");
                return;
            }
            PropertyInfo p = FindProperty(obj.GetType(), cp.Name);
            object current = p.GetValue(obj);
            if (current != null && !(current is string) && !p.PropertyType.IsInstanceOfType(value) && AddTo(current, new List<object> { value }))
                return;
            p.SetValue(obj, ConvertValue(value, p.PropertyType));
        }

        private static object ProvideValue(object obj, Type type, string raw, XElement at, Context ctx)
        {
            if (!raw.StartsWith("{", StringComparison.Ordinal))
                return raw;
            if (raw.StartsWith("{}", StringComparison.Ordinal))
                return raw.Substring(2);
            string inner = raw.Substring(1, raw.Length - 2).Trim();
            int space = inner.IndexOf(' ');
            string kind = space < 0 ? inner : inner.Substring(0, space);
            string arg = space < 0 ? "" : inner.Substring(space + 1).Trim();
            switch (kind)
            {
                case "StaticResource":
                    return FindResource(arg, ctx, at);
                case "x:Null":
                    return null;
                case "Binding":
                    return ParseBinding(raw, at, ctx);
                case "TemplateBinding":
                    // Gives null, so the property keeps no link to the templated parent, where
                    // Silverlight binds it to the parent's property.
                    return null;
                case "x:Type":
                    return ResolveTypeName(arg, at);
                default:
                    throw Error(at, "Unsupported markup extension " + kind);
            }
        }

        private static object FindResource(string key, Context ctx, XElement at)
        {
            object value;
            for (int i = ctx.Stack.Count - 1; i >= 0; i--)
            {
                FrameworkElement fe = ctx.Stack[i] as FrameworkElement;
                if (fe != null && fe.HasResources && fe.Resources.TryGet(key, out value))
                    return value;
            }
            for (FrameworkElement fe = ctx.Scope; fe != null; fe = fe.Parent as FrameworkElement)
            {
                if (fe.HasResources && fe.Resources.TryGet(key, out value))
                    return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGet(key, out value))
                return value;
            value = PhoneTheme.Get(key);
            if (value == null)
                throw Error(at, "StaticResource not found: " + key);
            return value;
        }

        private static Binding ParseBinding(string raw, XElement at, Context ctx)
        {
            string inner = raw.Trim().Substring(1, raw.Trim().Length - 2).Trim().Substring("Binding".Length);
            Binding b = new Binding();
            foreach (string part in SplitArgs(inner))
            {
                int eq = part.IndexOf('=');
                if (eq < 0)
                {
                    b.Path = new PropertyPath(part);
                    continue;
                }
                string key = part.Substring(0, eq).Trim();
                string value = part.Substring(eq + 1).Trim();
                // Other keys, such as ElementName, RelativeSource, Source or StringFormat, are
                // ignored here, though Silverlight honours them.
                switch (key)
                {
                    case "Path": b.Path = new PropertyPath(value); break;
                    case "Mode": b.Mode = (BindingMode)Enum.Parse(typeof(BindingMode), value); break;
                    case "Converter": b.Converter = (IValueConverter)ProvideValue(null, typeof(IValueConverter), value, at, ctx); break;
                    case "ConverterParameter": b.ConverterParameter = ProvideValue(null, null, value, at, ctx); break;
                }
            }
            return b;
        }

        private static IEnumerable<string> SplitArgs(string s)
        {
            int depth = 0, start = 0;
            for (int i = 0; i <= s.Length; i++)
            {
                if (i == s.Length || (s[i] == ',' && depth == 0))
                {
                    string part = s.Substring(start, i - start).Trim();
                    if (part.Length > 0)
                        yield return part;
                    start = i + 1;
                }
                else if (s[i] == '{')
                    depth++;
                else if (s[i] == '}')
                    depth--;
            }
        }

        private static Type ResolveTypeName(string name, XElement at)
        {
            int colon = name.IndexOf(':');
            XNamespace ns = colon < 0 ? at.GetDefaultNamespace() : at.GetNamespaceOfPrefix(name.Substring(0, colon));
            return ResolveType(XName.Get(name.Substring(colon + 1), ns == null ? PresentationNs : ns.NamespaceName), at);
        }

        internal static void SetMember(object target, string property, object value)
        {
            PropertyInfo p = FindProperty(target.GetType(), property);
            if (p != null && p.CanWrite)
                p.SetValue(target, ConvertValue(value, p.PropertyType));
        }

        private static double[] Numbers(string s)
        {
            return s.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        }

        private static TimeSpan Time(string s)
        {
            return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Duration "Forever" gives Duration.Automatic here, where Silverlight gives
        /// Duration.Forever.
        /// </summary>
        private static readonly Dictionary<Type, Func<string, object>> s_Parsers = new Dictionary<Type, Func<string, object>>
        {
            { typeof(double), s => s == "Auto" ? double.NaN : double.Parse(s, CultureInfo.InvariantCulture) },
            { typeof(bool), s => bool.Parse(s) },
            { typeof(Thickness), s => { double[] n = Numbers(s); return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1], n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]); } },
            { typeof(CornerRadius), s => { double[] n = Numbers(s); return n.Length == 1 ? new CornerRadius(n[0]) : new CornerRadius(n[0], n[1], n[2], n[3]); } },
            { typeof(Point), s => { double[] n = Numbers(s); return new Point(n[0], n[1]); } },
            { typeof(Size), s => { double[] n = Numbers(s); return new Size(n[0], n[1]); } },
            { typeof(GridLength), s => s == "Auto" ? GridLength.Auto : s.EndsWith("*", StringComparison.Ordinal)
                ? new GridLength(s.Length == 1 ? 1 : double.Parse(s.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star) : new GridLength(double.Parse(s, CultureInfo.InvariantCulture)) },
            { typeof(Color), s => ParseColor(s) },
            { typeof(Brush), s => new SolidColorBrush(ParseColor(s)) },
            { typeof(SolidColorBrush), s => new SolidColorBrush(ParseColor(s)) },
            { typeof(TimeSpan), s => Time(s) },
            { typeof(Duration), s => s == "Automatic" || s == "Forever" ? Duration.Automatic : new Duration(Time(s)) },
            { typeof(KeyTime), s => KeyTime.FromTimeSpan(Time(s)) },
            { typeof(RepeatBehavior), s => s == "Forever" ? RepeatBehavior.Forever : s.EndsWith("x", StringComparison.Ordinal)
                ? new RepeatBehavior(double.Parse(s.TrimEnd('x'), CultureInfo.InvariantCulture)) : new RepeatBehavior(Time(s)) },
            { typeof(Uri), s => new Uri(s, UriKind.RelativeOrAbsolute) },
            { typeof(ImageSource), s => MakeImage(new Uri(s, UriKind.RelativeOrAbsolute)) },
            { typeof(FontFamily), s => new FontFamily(s) },
            { typeof(PropertyPath), s => new PropertyPath(s) },
            { typeof(Geometry), s => new Geometry { Data = s } },
            { typeof(InputScope), s => { InputScopeNameValue v; InputScope scope = new InputScope(); scope.Names.Add(new InputScopeName { NameValue = Enum.TryParse(s, out v) ? v : InputScopeNameValue.Default }); return scope; } },
            { typeof(Type), s => ResolveType(XName.Get(s, PresentationNs), null) },
            { typeof(Orientation), s => s == "Horizontal" ? Orientation.Horizontal : s == "Vertical" ? Orientation.Vertical : (Orientation)(Microsoft.Phone.Controls.PageOrientation)Enum.Parse(typeof(Microsoft.Phone.Controls.PageOrientation), s) }
        };

        public static object ConvertValue(object value, Type type)
        {
            if (type == null || type == typeof(object))
                return value;
            if (value == null)
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            if (Nullable.GetUnderlyingType(type) != null)
                return ConvertValue(value, Nullable.GetUnderlyingType(type));
            if (type == typeof(string))
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            string s = value as string;
            if (s == null)
            {
                if (type == typeof(ImageSource) && value is Uri)
                    return MakeImage((Uri)value);
                return value is IConvertible && typeof(IConvertible).IsAssignableFrom(type) && !type.IsEnum ? Convert.ChangeType(value, type, CultureInfo.InvariantCulture) : value;
            }
            s = s.Trim();
            Func<string, object> parse;
            if (s_Parsers.TryGetValue(type, out parse))
                return parse(s);
            if (type.IsEnum)
                return Enum.Parse(type, s, true);
            return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
        }

        private static object MakeImage(Uri uri)
        {
            Type bitmap = typeof(XamlLoader).Assembly.GetType("System.Windows.Media.Imaging.BitmapImage");
            return Activator.CreateInstance(bitmap, uri);
        }

        private static Color ParseColor(string s)
        {
            if (s.StartsWith("#", StringComparison.Ordinal))
            {
                string hex = s.Substring(1);
                if (hex.Length == 3 || hex.Length == 4)
                    hex = string.Concat(hex.Select(c => new string(c, 2)));
                uint v = uint.Parse(hex, NumberStyles.HexNumber);
                return hex.Length == 6 ? Color.FromArgb(255, (byte)(v >> 16), (byte)(v >> 8), (byte)v) : Color.FromArgb((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            }
            PropertyInfo named = typeof(Colors).GetProperty(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (named == null)
                throw new FormatException("Unknown color " + s);
            return (Color)named.GetValue(null);
        }
        #endregion
    }
}
