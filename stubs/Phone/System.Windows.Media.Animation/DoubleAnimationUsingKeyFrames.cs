// Stands in for Silverlight's System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames.
using System.Linq;
using System.Windows.Markup;

namespace System.Windows.Media.Animation
{
    [ContentProperty("KeyFrames")]
    public sealed class DoubleAnimationUsingKeyFrames : Timeline, IDoubleAnimation
    {
        public DoubleKeyFrameCollection KeyFrames { get; } = new DoubleKeyFrameCollection();

        internal override TimeSpan NaturalDuration()
        {
            return KeyFrames.Count == 0 ? TimeSpan.Zero : KeyFrames.Max(k => k.KeyTime.TimeSpan);
        }

        double IDoubleAnimation.ValueAt(double milliseconds, double baseValue)
        {
            double prevTime = 0, prevValue = baseValue;
            foreach (DoubleKeyFrame k in KeyFrames.OrderBy(k => k.KeyTime.TimeSpan))
            {
                double time = k.KeyTime.TimeSpan.TotalMilliseconds;
                if (milliseconds < time)
                    return k.Interpolate(prevValue, (milliseconds - prevTime) / (time - prevTime));
                prevTime = time;
                prevValue = k.Value;
            }
            return prevValue;
        }
    }
}
