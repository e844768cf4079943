// Stands in for Silverlight's System.Windows.Input.ManipulationDeltaEventArgs.
namespace System.Windows.Input
{
    public class ManipulationDeltaEventArgs : RoutedEventArgs
    {
        public bool Handled { get; set; }
        public ManipulationDelta DeltaManipulation { get; set; }
    }
}
