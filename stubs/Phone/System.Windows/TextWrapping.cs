// Stands in for Silverlight's System.Windows.TextWrapping.
namespace System.Windows
{
    public enum TextWrapping
    {
        Wrap = 1,
        NoWrap = 2
    }
}
