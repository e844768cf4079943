// Stand-in for Microsoft.Phone.UserData.FilterKind: how Contacts.SearchAsync matches its filter.
namespace Microsoft.Phone.UserData
{
    public enum FilterKind
    {
        None,
        PinnedToStart,
        EmailAddress,
        PhoneNumber,
        DisplayName,
        Identifier
    }
}
