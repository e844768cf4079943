// Stands in for Silverlight's System.ComponentModel.DesignerProperties: never in a designer here.
namespace System.ComponentModel
{
    public static class DesignerProperties
    {
        public static bool IsInDesignTool
        {
            get { return false; }
        }
    }
}
