// Stands in for Silverlight's System.Windows.Input.ManipulationStartedEventArgs.
namespace System.Windows.Input
{
    public class ManipulationStartedEventArgs : RoutedEventArgs
    {
        public bool Handled { get; set; }
    }
}
