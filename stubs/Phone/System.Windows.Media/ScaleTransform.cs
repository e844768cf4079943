// Stands in for Silverlight's System.Windows.Media.ScaleTransform.
namespace System.Windows.Media
{
    /// <summary>
    /// Plain properties here, with no ScaleXProperty or ScaleYProperty to bind or animate as in
    /// Silverlight.
    /// </summary>
    public class ScaleTransform : Transform
    {
        public double ScaleX { get; set; } = 1;
        public double ScaleY { get; set; } = 1;
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }
}
