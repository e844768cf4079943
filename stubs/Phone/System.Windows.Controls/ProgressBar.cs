// Stands in for Silverlight's System.Windows.Controls.ProgressBar.
using System.Windows.Controls.Primitives;

namespace System.Windows.Controls
{
    public class ProgressBar : RangeBase
    {
        public bool IsIndeterminate { get; set; }
    }
}
