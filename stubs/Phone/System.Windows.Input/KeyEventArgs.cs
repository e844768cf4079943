// Stands in for Silverlight's System.Windows.Input.KeyEventArgs.
namespace System.Windows.Input
{
    public class KeyEventArgs : RoutedEventArgs
    {
        public KeyEventArgs(Key key)
        {
            Key = key;
        }

        public Key Key { get; private set; }
        public bool Handled { get; set; }
    }
}
