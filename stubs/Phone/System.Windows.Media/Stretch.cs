// Stands in for Silverlight's System.Windows.Media.Stretch.
namespace System.Windows.Media
{
    public enum Stretch
    {
        None,
        Fill,
        Uniform,
        UniformToFill
    }
}
