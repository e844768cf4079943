// Stands in for Silverlight's System.Windows.Controls.ScrollBarVisibility.
namespace System.Windows.Controls
{
    public enum ScrollBarVisibility
    {
        Disabled,
        Auto,
        Hidden,
        Visible
    }
}
