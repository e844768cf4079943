// Stand-in for the toolkit's Microsoft.Phone.Controls.DragCompletedGestureEventArgs: the whole drag and its final velocities.
using System;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class DragCompletedGestureEventArgs : GestureEventArgs
    {
        #region Properties

        public double HorizontalChange { get; internal set; }

        public double VerticalChange { get; internal set; }

        public double HorizontalVelocity { get; internal set; }

        public double VerticalVelocity { get; internal set; }

        public Orientation Direction
        {
            get { return Math.Abs(HorizontalChange) >= Math.Abs(VerticalChange) ? Orientation.Horizontal : Orientation.Vertical; }
        }

        #endregion
    }
}
