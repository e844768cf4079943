// Stand-in for Microsoft.Phone.UserData.ContactPhoneNumber: one phone number of a contact.
namespace Microsoft.Phone.UserData
{
    public sealed class ContactPhoneNumber
    {
        #region Constructor

        internal ContactPhoneNumber(string phoneNumber)
        {
            PhoneNumber = phoneNumber;
        }

        #endregion

        #region Properties

        public string PhoneNumber { get; private set; }

        #endregion
    }
}
