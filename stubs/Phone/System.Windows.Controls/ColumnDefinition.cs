// Stands in for Silverlight's System.Windows.Controls.ColumnDefinition.
namespace System.Windows.Controls
{
    public class ColumnDefinition : DependencyObject
    {
        public GridLength Width { get; set; } = new GridLength(1, GridUnitType.Star);
    }
}
