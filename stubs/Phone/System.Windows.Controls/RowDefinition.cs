// Stands in for Silverlight's System.Windows.Controls.RowDefinition.
namespace System.Windows.Controls
{
    public class RowDefinition : DependencyObject
    {
        public GridLength Height { get; set; } = new GridLength(1, GridUnitType.Star);
    }
}
