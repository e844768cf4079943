// Stands in for Silverlight's System.Windows.Media.Animation.DoubleAnimation (linear From/To/By).
namespace System.Windows.Media.Animation
{
    public sealed class DoubleAnimation : Timeline, IDoubleAnimation
    {
        public double? From { get; set; }
        public double? To { get; set; }
        public double? By { get; set; }

        /// <summary>
        /// Progress is always linear here, unlike Silverlight's DoubleAnimation, which also applies
        /// an EasingFunction.
        /// </summary>
        double IDoubleAnimation.ValueAt(double milliseconds, double baseValue)
        {
            double from = From ?? baseValue;
            double to = To ?? (By.HasValue ? from + By.Value : baseValue);
            double d = SimpleDuration().TotalMilliseconds;
            double p = d <= 0 ? 1 : Math.Min(1, milliseconds / d);
            return from + (to - from) * p;
        }
    }
}
