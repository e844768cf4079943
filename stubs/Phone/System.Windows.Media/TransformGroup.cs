// Stands in for Silverlight's System.Windows.Media.TransformGroup.
using System.Windows.Markup;

namespace System.Windows.Media
{
    [ContentProperty("Children")]
    public class TransformGroup : Transform
    {
        public TransformCollection Children { get; set; } = new TransformCollection();
    }
}
