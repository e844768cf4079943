// Stands in for Silverlight's System.Windows.Media.Animation.EasingDoubleKeyFrame (linear: no easing function is used).
namespace System.Windows.Media.Animation
{
    public sealed class EasingDoubleKeyFrame : DoubleKeyFrame
    {
    }
}
