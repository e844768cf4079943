// Stands in for Silverlight's System.Windows.Threading.DispatcherOperation.
namespace System.Windows.Threading
{
    public class DispatcherOperation
    {
    }
}
