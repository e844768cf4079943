// Stands in for Silverlight's System.Windows.Media.Animation.Timeline: timing (BeginTime, Duration, RepeatBehavior, AutoReverse) and Completed.
namespace System.Windows.Media.Animation
{
    /// <summary>
    /// Silverlight's Timeline also has AutoReverse, FillBehavior and SpeedRatio; this stub has none
    /// of them, so every timeline here runs forward at normal speed.
    /// </summary>
    public abstract class Timeline : DependencyObject
    {
        #region Properties
        public Duration Duration { get; set; }
        public TimeSpan? BeginTime { get; set; } = TimeSpan.Zero;
        public RepeatBehavior RepeatBehavior { get; set; } = new RepeatBehavior(1);
        #endregion

        #region Events
        public event EventHandler Completed;
        #endregion

        #region Methods
        internal virtual TimeSpan NaturalDuration()
        {
            return TimeSpan.FromSeconds(1);
        }

        internal TimeSpan SimpleDuration()
        {
            return Duration.HasTimeSpan ? Duration.TimeSpan : NaturalDuration();
        }

        internal TimeSpan? TotalDuration()
        {
            if (RepeatBehavior.IsForever)
                return null;
            double total = RepeatBehavior.HasDuration ? RepeatBehavior.Duration.TotalMilliseconds : SimpleDuration().TotalMilliseconds * RepeatBehavior.Count;
            return (BeginTime ?? TimeSpan.Zero) + TimeSpan.FromMilliseconds(total);
        }

        internal double LocalTime(TimeSpan elapsed)
        {
            double t = (elapsed - (BeginTime ?? TimeSpan.Zero)).TotalMilliseconds;
            double d = SimpleDuration().TotalMilliseconds;
            if (t <= 0 || d <= 0)
                return Math.Max(0, Math.Min(t, d));
            TimeSpan? total = TotalDuration();
            return total.HasValue && elapsed >= total.Value ? d : t % d;
        }

        internal void RaiseCompleted()
        {
            if (Completed != null)
                Completed(this, EventArgs.Empty);
        }
        #endregion
    }
}
