// Stands in for Silverlight's System.Windows.Input.InputScopeName.
namespace System.Windows.Input
{
    public class InputScopeName
    {
        public InputScopeNameValue NameValue { get; set; }
    }
}
