// Stands in for Silverlight's System.Windows.Controls.Canvas.
namespace System.Windows.Controls
{
    public class Canvas : Panel
    {
    }
}
