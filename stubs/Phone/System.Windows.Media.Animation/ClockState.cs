// Stands in for Silverlight's System.Windows.Media.Animation.ClockState.
namespace System.Windows.Media.Animation
{
    public enum ClockState
    {
        Active,
        Filling,
        Stopped
    }
}
