// Stands in for Silverlight's System.Windows.Duration.
namespace System.Windows
{
    /// <summary>
    /// There is no Duration.Forever here, unlike Silverlight; a default Duration stands for
    /// Automatic.
    /// </summary>
    public struct Duration
    {
        public Duration(TimeSpan timeSpan)
        {
            TimeSpan = timeSpan;
            HasTimeSpan = true;
        }

        public TimeSpan TimeSpan { get; private set; }
        public bool HasTimeSpan { get; private set; }

        public static Duration Automatic
        {
            get { return new Duration(); }
        }

        public static implicit operator Duration(TimeSpan timeSpan)
        {
            return new Duration(timeSpan);
        }
    }
}
