// Stands in for Silverlight's System.Windows.Media.Transform.
namespace System.Windows.Media
{
    public class Transform : DependencyObject
    {
    }
}
