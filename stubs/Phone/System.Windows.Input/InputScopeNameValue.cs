// Stands in for Silverlight's System.Windows.Input.InputScopeNameValue (the values the app's XAML names, plus the common ones).
namespace System.Windows.Input
{
    public enum InputScopeNameValue
    {
        Default = 0,
        Url = 1,
        Number = 29,
        TelephoneNumber = 32,
        Text = 49
    }
}
