// Stand-in for System.Windows.Media.ImageSource: the base of every picture an Image can show.
namespace System.Windows.Media
{
    public abstract class ImageSource : DependencyObject
    {
    }
}
