// Stands in for the phone's Microsoft.Phone.Shell.ApplicationBarMode.
namespace Microsoft.Phone.Shell
{
    public enum ApplicationBarMode
    {
        Default,
        Minimized
    }
}
