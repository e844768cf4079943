// Stands in for Silverlight's System.Windows.Media.Animation.TimelineCollection.
using System.Collections.ObjectModel;

namespace System.Windows.Media.Animation
{
    public class TimelineCollection : Collection<Timeline>
    {
    }
}
