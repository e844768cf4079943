// Stands in for the phone's Microsoft.Phone.Shell.ApplicationBar (the device lists and taps its buttons and menu items by text).
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;

namespace Microsoft.Phone.Shell
{
    public class ApplicationBar : IApplicationBar
    {
        public bool IsVisible { get; set; } = true;
        public double Opacity { get; set; } = 1;
        public Color BackgroundColor { get; set; }
        public Color ForegroundColor { get; set; }
        public ApplicationBarMode Mode { get; set; }
        public IList Buttons { get; } = new List<object>();
        public IList MenuItems { get; } = new List<object>();
    }
}
