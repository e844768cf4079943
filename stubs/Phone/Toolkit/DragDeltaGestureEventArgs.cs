// Stand-in for the toolkit's Microsoft.Phone.Controls.DragDeltaGestureEventArgs: one step of a drag.
namespace Microsoft.Phone.Controls
{
    public class DragDeltaGestureEventArgs : GestureEventArgs
    {
        #region Properties

        public double HorizontalChange { get; internal set; }

        public double VerticalChange { get; internal set; }

        #endregion
    }
}
