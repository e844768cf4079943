// Stands in for Silverlight's System.Windows.Media.Animation.DiscreteDoubleKeyFrame (the value jumps at its key time).
namespace System.Windows.Media.Animation
{
    public sealed class DiscreteDoubleKeyFrame : DoubleKeyFrame
    {
        internal override double Interpolate(double from, double progress)
        {
            return progress >= 1 ? Value : from;
        }
    }
}
