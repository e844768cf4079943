// Stand-in for Microsoft.Phone.Tasks.PhoneNumberResult: a phone number picked from the contacts.
namespace Microsoft.Phone.Tasks
{
    public class PhoneNumberResult : TaskEventArgs
    {
        #region Properties

        public string PhoneNumber { get; internal set; }

        public string DisplayName { get; internal set; }

        #endregion
    }
}
