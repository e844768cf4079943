// Stands in for Silverlight's System.Windows.Controls.Primitives.ScrollBar.
namespace System.Windows.Controls.Primitives
{
    public class ScrollBar : RangeBase
    {
        public Orientation Orientation { get; set; } = Orientation.Vertical;
    }
}
