// Stands in for the phone's Microsoft.Phone.Shell.IApplicationBar.
using System.Collections;
using System.Windows.Media;

namespace Microsoft.Phone.Shell
{
    public interface IApplicationBar
    {
        bool IsVisible { get; set; }
        double Opacity { get; set; }
        Color BackgroundColor { get; set; }
        Color ForegroundColor { get; set; }
        ApplicationBarMode Mode { get; set; }
        IList Buttons { get; }
        IList MenuItems { get; }
    }
}
