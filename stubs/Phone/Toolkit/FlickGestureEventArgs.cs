// Stand-in for the toolkit's Microsoft.Phone.Controls.FlickGestureEventArgs: a flick's velocities.
namespace Microsoft.Phone.Controls
{
    public class FlickGestureEventArgs : GestureEventArgs
    {
        #region Properties

        public double HorizontalVelocity { get; internal set; }

        public double VerticalVelocity { get; internal set; }

        #endregion
    }
}
