// Stands in for Silverlight's System.Windows.Controls.ItemsPanelTemplate.
namespace System.Windows.Controls
{
    public class ItemsPanelTemplate : FrameworkTemplate
    {
    }
}
