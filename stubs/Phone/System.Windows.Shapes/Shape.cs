// Stands in for Silverlight's System.Windows.Shapes.Shape.
using System.Windows.Media;

namespace System.Windows.Shapes
{
    /// <summary>
    /// Not abstract here, unlike Silverlight's Shape, so it can be created directly.
    /// </summary>
    public class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; } = 1;
        public Stretch Stretch { get; set; }
    }
}
