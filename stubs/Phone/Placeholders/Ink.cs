// Stands in for Silverlight's System.Windows.Ink namespace (imported, no type used): one placeholder type.
namespace System.Windows.Ink
{
    public class Stroke
    {
    }
}
