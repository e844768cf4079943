// Stands in for Silverlight's System.Windows.Media.RotateTransform.
namespace System.Windows.Media
{
    /// <summary>
    /// These are plain properties, so unlike Silverlight there is no AngleProperty to bind or
    /// animate.
    /// </summary>
    public class RotateTransform : Transform
    {
        public double Angle { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }
}
