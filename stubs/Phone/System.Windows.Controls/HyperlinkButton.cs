// Stands in for Silverlight's System.Windows.Controls.HyperlinkButton.
using System.Windows.Controls.Primitives;

namespace System.Windows.Controls
{
    public class HyperlinkButton : ButtonBase
    {
    }
}
