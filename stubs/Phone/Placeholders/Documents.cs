// Stands in for Silverlight's System.Windows.Documents namespace (imported, no type used): one placeholder type.
namespace System.Windows.Documents
{
    public class Run
    {
        public string Text { get; set; }
    }
}
