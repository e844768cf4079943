// Stands in for Silverlight's System.Windows.Input.GestureEventArgs (UIElement Tap/DoubleTap/Hold).
namespace System.Windows.Input
{
    public class GestureEventArgs : RoutedEventArgs
    {
        public bool Handled { get; set; }
    }
}
