// Stand-in for the toolkit's Microsoft.Phone.Controls.GestureListener: gesture events of one element, raised by the device through the Raise* methods.
using System;
using System.Windows;

namespace Microsoft.Phone.Controls
{
    /// <summary>
    /// Unlike the toolkit listener, this one reads no touch input and has no DragStarted,
    /// GestureBegin or GestureCompleted events.
    /// </summary>
    public class GestureListener
    {
        #region Events

        public event EventHandler<GestureEventArgs> Tap;

        public event EventHandler<GestureEventArgs> DoubleTap;

        public event EventHandler<GestureEventArgs> Hold;

        public event EventHandler<FlickGestureEventArgs> Flick;

        public event EventHandler<DragDeltaGestureEventArgs> DragDelta;

        public event EventHandler<DragCompletedGestureEventArgs> DragCompleted;

        public event EventHandler<PinchStartedGestureEventArgs> PinchStarted;

        public event EventHandler<PinchGestureEventArgs> PinchDelta;

        public event EventHandler<PinchGestureEventArgs> PinchCompleted;

        #endregion

        #region Methods

        private static void Raise<T>(EventHandler<T> handler, UIElement element, T args) where T : GestureEventArgs
        {
            args.OriginalSource = element;
            if (handler != null)
            {
                handler(element, args);
            }
        }

        public void RaiseTap(UIElement element)
        {
            Raise(Tap, element, new GestureEventArgs());
        }

        public void RaiseDoubleTap(UIElement element)
        {
            Raise(DoubleTap, element, new GestureEventArgs());
        }

        public void RaiseHold(UIElement element)
        {
            Raise(Hold, element, new GestureEventArgs());
        }

        public void RaiseFlick(UIElement element, double horizontalVelocity, double verticalVelocity)
        {
            Raise(Flick, element, new FlickGestureEventArgs { HorizontalVelocity = horizontalVelocity, VerticalVelocity = verticalVelocity });
        }

        /// <summary>
        /// A whole drag arrives as a single DragDelta carrying the full change, then DragCompleted;
        /// a real drag reports many small deltas as the finger moves.
        /// </summary>
        public void RaiseDragCompleted(UIElement element, double horizontalChange, double verticalChange, double horizontalVelocity, double verticalVelocity)
        {
            Raise(DragDelta, element, new DragDeltaGestureEventArgs { HorizontalChange = horizontalChange, VerticalChange = verticalChange });
            Raise(DragCompleted, element, new DragCompletedGestureEventArgs { HorizontalChange = horizontalChange, VerticalChange = verticalChange, HorizontalVelocity = horizontalVelocity, VerticalVelocity = verticalVelocity });
        }

        /// <summary>
        /// The delta and the completion carry the same final ratio and angle; a real pinch reports
        /// a series of deltas while the fingers move.
        /// </summary>
        public void RaisePinch(UIElement element, double distanceRatio, double totalAngleDelta)
        {
            Raise(PinchStarted, element, new PinchStartedGestureEventArgs());
            Raise(PinchDelta, element, new PinchGestureEventArgs { DistanceRatio = distanceRatio, TotalAngleDelta = totalAngleDelta });
            Raise(PinchCompleted, element, new PinchGestureEventArgs { DistanceRatio = distanceRatio, TotalAngleDelta = totalAngleDelta });
        }

        #endregion
    }
}
