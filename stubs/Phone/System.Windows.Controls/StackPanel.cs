// Stands in for Silverlight's System.Windows.Controls.StackPanel.
namespace System.Windows.Controls
{
    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; } = Orientation.Vertical;
    }
}
