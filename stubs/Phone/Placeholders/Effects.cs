// Stands in for Silverlight's System.Windows.Media.Effects namespace (imported, no type used): one placeholder type.
namespace System.Windows.Media.Effects
{
    public class Effect : DependencyObject
    {
    }
}
