// Stands in for Silverlight's System.Windows.FrameworkTemplate: keeps its XAML and builds a fresh tree (with its own names) on LoadContent.
using System.Xml.Linq;

namespace System.Windows
{
    public class FrameworkTemplate : DependencyObject
    {
        internal XElement m_Xaml;
        internal object m_Root;
        internal FrameworkElement m_Scope;

        public DependencyObject LoadContent()
        {
            return m_Xaml == null ? null : Markup.XamlLoader.LoadTemplate(this);
        }
    }
}
