// Stands in for Silverlight's System.Windows.Media.Geometry (a Path's Data kept as its mini-language text).
namespace System.Windows.Media
{
    public class Geometry : DependencyObject
    {
        public string Data { get; set; }
        public Transform Transform { get; set; }
    }
}
