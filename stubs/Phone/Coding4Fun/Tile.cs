// Stand-in for Coding4Fun.Phone.Controls.Tile: a clickable square with a title and content.
using System.Windows.Controls;

namespace Coding4Fun.Phone.Controls
{
    public class Tile : Button
    {
    }
}
