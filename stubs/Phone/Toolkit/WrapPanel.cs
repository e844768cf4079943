// Stand-in for the toolkit's Microsoft.Phone.Controls.WrapPanel: a panel that wraps its children (nothing is laid out here).
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class WrapPanel : Panel
    {
    }
}
