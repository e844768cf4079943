// Stands in for Silverlight's System.Windows.Application: Current, Resources, RootVisual, packed resources and the XAML loader entry.
using System.IO;
using System.Reflection;
using System.Windows.Resources;

namespace System.Windows
{
    public class Application
    {
        #region Fields
        private static Application s_Current;
        private ResourceDictionary m_Resources = new ResourceDictionary();
        #endregion

        public Application()
        {
            s_Current = this;
        }

        #region Properties
        public static Application Current
        {
            get { return s_Current; }
        }

        public ResourceDictionary Resources
        {
            get { return m_Resources; }
            set { m_Resources = value; }
        }

        public UIElement RootVisual { get; set; }
        #endregion

        #region Methods
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            StreamResourceInfo info = GetResourceStream(resourceLocator, component.GetType().Assembly);
            if (info == null)
                throw new ArgumentException("XAML resource not found: " + resourceLocator);
            using (info.Stream)
            {
                Markup.XamlLoader.Load(component, info.Stream);
            }
        }

        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            return GetResourceStream(uriResource, null);
        }

        internal static StreamResourceInfo GetResourceStream(Uri uri, Assembly fallback)
        {
            Assembly asm;
            string path = ResolveResource(uri, fallback, out asm);
            // The resource is looked up as an embedded manifest resource named by the resolved
            // path, not in a Silverlight package or resource set, and ContentType is always left
            // null.
            Stream s = asm == null ? null : asm.GetManifestResourceStream(path);
            return s == null ? null : new StreamResourceInfo(s, null);
        }

        internal static string ResolveResource(Uri uri, Assembly fallback, out Assembly asm)
        {
            string path = uri.IsAbsoluteUri ? uri.AbsolutePath : uri.OriginalString;
            int query = path.IndexOfAny(new[] { '?', '#' });
            if (query >= 0)
                path = path.Substring(0, query);
            path = path.Replace('\\', '/').TrimStart('/');
            asm = fallback ?? (s_Current != null ? s_Current.GetType().Assembly : Assembly.GetEntryAssembly());
            int marker = path.IndexOf(";component/", StringComparison.OrdinalIgnoreCase);
            if (marker >= 0)
            {
                asm = FindAssembly(path.Substring(0, marker));
                path = path.Substring(marker + ";component/".Length);
            }
            return Uri.UnescapeDataString(path);
        }

        internal static Assembly FindAssembly(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (string.Equals(a.GetName().Name, name, StringComparison.OrdinalIgnoreCase))
                    return a;
            }
            try
            {
                return Assembly.Load(new AssemblyName(name));
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }
}
