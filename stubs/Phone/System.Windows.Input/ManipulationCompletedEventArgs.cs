// Stands in for Silverlight's System.Windows.Input.ManipulationCompletedEventArgs.
namespace System.Windows.Input
{
    public class ManipulationCompletedEventArgs : RoutedEventArgs
    {
        public bool Handled { get; set; }
    }
}
