// Stands in for Silverlight's System.Windows.Interop namespace (imported, no type used): one placeholder type.
namespace System.Windows.Interop
{
    public class Settings
    {
    }
}
