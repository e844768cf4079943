// Stands in for the phone's Microsoft.Phone.Controls.PivotItem.
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class PivotItem : ContentControl
    {
    }
}
