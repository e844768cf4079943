// Stand-in for the toolkit's Microsoft.Phone.Controls.Primitives.ToggleSwitchButton: an on/off switch (a ToggleButton).
using System.Windows.Controls.Primitives;

namespace Microsoft.Phone.Controls.Primitives
{
    public class ToggleSwitchButton : ToggleButton
    {
    }
}
