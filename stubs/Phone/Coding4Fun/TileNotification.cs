// Stand-in for Coding4Fun.Phone.Controls.TileNotification: a badge shown on a Tile.
using System.Windows.Controls;

namespace Coding4Fun.Phone.Controls
{
    public class TileNotification : ContentControl
    {
    }
}
