// Stand-in for the toolkit's Microsoft.Phone.Controls.PinchStartedGestureEventArgs: two fingers down.
namespace Microsoft.Phone.Controls
{
    public class PinchStartedGestureEventArgs : GestureEventArgs
    {
    }
}
