// Stand-in for Microsoft.Phone.UserData.Contact: one address-book entry (name and phone numbers, no picture).
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Phone.UserData
{
    public sealed class Contact
    {
        #region Fields

        internal List<ContactPhoneNumber> m_PhoneNumbers = new List<ContactPhoneNumber>();

        #endregion

        #region Constructor

        internal Contact(string displayName)
        {
            DisplayName = displayName;
        }

        #endregion

        #region Properties

        public string DisplayName { get; private set; }

        public IEnumerable<ContactPhoneNumber> PhoneNumbers
        {
            get { return m_PhoneNumbers; }
        }

        #endregion

        #region Methods

        public Stream GetPicture()
        {
            // Always null here; the phone's Contact returns the stored picture when the contact
            // has one.
            return null;
        }

        #endregion
    }
}
