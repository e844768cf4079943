// Stands in for Silverlight's System.Windows.Media.TranslateTransform.
namespace System.Windows.Media
{
    public class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
}
