// Stands in for Silverlight's System.Windows.Controls.TextChangedEventArgs.
namespace System.Windows.Controls
{
    public class TextChangedEventArgs : RoutedEventArgs
    {
    }
}
