// Stands in for the phone's Microsoft.Phone.Shell.SystemTray (the attached IsVisible).
using System.Windows;

namespace Microsoft.Phone.Shell
{
    public static class SystemTray
    {
        /// <summary>
        /// Only IsVisible is defined here; the phone's tray also has Opacity and colors.
        /// </summary>
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.RegisterAttached("IsVisible", typeof(bool), typeof(SystemTray), new PropertyMetadata(true));

        public static bool GetIsVisible(DependencyObject element)
        {
            return (bool)element.GetValue(IsVisibleProperty);
        }

        public static void SetIsVisible(DependencyObject element, bool isVisible)
        {
            element.SetValue(IsVisibleProperty, isVisible);
        }
    }
}
