// Stand-in for the toolkit's AutoCompleteFilterMode: how an AutoCompleteBox matches its items against the text.
namespace Microsoft.Phone.Controls
{
    public enum AutoCompleteFilterMode
    {
        None,
        StartsWith,
        StartsWithCaseSensitive,
        Contains,
        ContainsCaseSensitive,
        Custom
    }
}
