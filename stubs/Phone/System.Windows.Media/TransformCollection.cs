// Stands in for Silverlight's System.Windows.Media.TransformCollection.
using System.Collections.ObjectModel;

namespace System.Windows.Media
{
    public class TransformCollection : Collection<Transform>
    {
    }
}
