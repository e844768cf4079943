// Stands in for Silverlight's System.Windows.Media.Brush.
namespace System.Windows.Media
{
    public class Brush : DependencyObject
    {
        public double Opacity { get; set; } = 1;
    }
}
