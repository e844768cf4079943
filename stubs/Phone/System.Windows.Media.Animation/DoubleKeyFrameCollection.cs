// Stands in for Silverlight's System.Windows.Media.Animation.DoubleKeyFrameCollection.
using System.Collections.ObjectModel;

namespace System.Windows.Media.Animation
{
    public class DoubleKeyFrameCollection : Collection<DoubleKeyFrame>
    {
    }
}
