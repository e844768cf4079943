// Stands in for Silverlight's System.Windows.Media.SolidColorBrush.
namespace System.Windows.Media
{
    /// <summary>
    /// Color is a plain property here, with no ColorProperty to bind or animate as in Silverlight.
    /// </summary>
    public class SolidColorBrush : Brush
    {
        public SolidColorBrush()
        {
        }

        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        public override string ToString()
        {
            return Color.ToString();
        }
    }
}
