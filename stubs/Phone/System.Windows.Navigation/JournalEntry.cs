// Stands in for Silverlight's System.Windows.Navigation.JournalEntry (a back-stack entry; keeps its page instance).
namespace System.Windows.Navigation
{
    public class JournalEntry : DependencyObject
    {
        public Uri Source { get; internal set; }
        internal object Page { get; set; }
    }
}
