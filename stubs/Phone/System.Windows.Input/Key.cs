// Stands in for Silverlight's System.Windows.Input.Key.
namespace System.Windows.Input
{
    public enum Key
    {
        None = 0,
        Back = 1,
        Enter = 3,
        Space = 9,
        Unknown = 255
    }
}
