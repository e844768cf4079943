// Stand-in for the toolkit's Microsoft.Phone.Controls.PinchGestureEventArgs: the pinch so far (ratio of finger distances, angle turned).
namespace Microsoft.Phone.Controls
{
    public class PinchGestureEventArgs : GestureEventArgs
    {
        #region Properties

        public double DistanceRatio { get; internal set; }

        public double TotalAngleDelta { get; internal set; }

        #endregion
    }
}
