// Stands in for Silverlight's System.Windows.Controls.ListBoxItem.
namespace System.Windows.Controls
{
    public class ListBoxItem : ContentControl
    {
        public bool IsSelected { get; set; }
    }
}
