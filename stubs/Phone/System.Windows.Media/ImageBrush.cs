// Stands in for Silverlight's System.Windows.Media.ImageBrush.
namespace System.Windows.Media
{
    public class ImageBrush : Brush
    {
        public ImageSource ImageSource { get; set; }
        public Stretch Stretch { get; set; } = Stretch.Fill;
    }
}
