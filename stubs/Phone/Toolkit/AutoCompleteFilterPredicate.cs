// Stand-in for the toolkit's AutoCompleteFilterPredicate<T>: a custom match of a search text against one item.
namespace Microsoft.Phone.Controls
{
    public delegate bool AutoCompleteFilterPredicate<T>(string search, T item);
}
