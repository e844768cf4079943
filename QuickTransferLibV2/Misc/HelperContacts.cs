/*
 * Loads the whole address book once, on first use of the class, into a contact list and a flat
 * name-and-number list, then answers lookups by phone number against them. Numbers are compared
 * through HelperPhoneNumber.IsSamePhoneNumber, so different spellings of one number match. If the
 * search has not finished within the wait, both lists keep their empty starting values until the
 * callback fills them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Media.Imaging;
using Microsoft.Phone.UserData;

namespace QuickTransferLibV2.Misc
{
    /// <summary>
    /// The phone's address book, searched once when first used.
    /// </summary>
    public static class HelperContacts
    {
        public static IEnumerable<Contact> m_PhoneContacts = new List<Contact>();
        public static ObservableCollection<ContactsInfo> m_ContactsInfoList = new ObservableCollection<ContactsInfo>();

        /// <summary>
        /// Waits (a few seconds at most) for the search, so the contacts are there on first use.
        /// </summary>
        static HelperContacts()
        {
            ManualResetEventSlim searched = new ManualResetEventSlim();
            Contacts contacts = new Contacts();
            contacts.SearchCompleted += (sender, e) =>
            {
                m_PhoneContacts = e.Results.ToList();
                // Clearing first makes the callback replace the list rather than append to it.
                // Each contact yields one entry per phone number, and a contact without numbers
                // yields none.
                m_ContactsInfoList.Clear();
                foreach (Contact contact in m_PhoneContacts)
                {
                    foreach (ContactPhoneNumber number in contact.PhoneNumbers)
                    {
                        m_ContactsInfoList.Add(new ContactsInfo { DisplayName = contact.DisplayName, PhoneNumber = HelperPhoneNumber.FormatPhoneNumber(number.PhoneNumber) });
                    }
                }
                searched.Set();
            };
            contacts.SearchAsync(string.Empty, FilterKind.None, null);
            // After 3000 ms the static constructor returns whether or not the search has
            // completed.
            searched.Wait(3000);
        }

        /// <summary>
        /// The contact's name; without a contact the number itself (formatted with bFormatNumber).
        /// </summary>
        public static string GetUserNameByPhone(string phoneNumber, bool bFormatNumber)
        {
            Contact contact = FindContact(phoneNumber);
            if (contact != null && !string.IsNullOrEmpty(contact.DisplayName))
            {
                return contact.DisplayName;
            }
            // A contact found with an empty display name also falls back to the number.
            return bFormatNumber ? HelperPhoneNumber.FormatPhoneNumber(phoneNumber) : phoneNumber;
        }

        /// <summary>
        /// The contact's photo, or null.
        /// </summary>
        public static BitmapImage GetContactHeadIcon(string phoneNumber)
        {
            Contact contact = FindContact(phoneNumber);
            Stream stream = contact == null ? null : contact.GetPicture();
            if (stream == null)
            {
                return null;
            }
            BitmapImage image = new BitmapImage();
            // The picture stream is disposed once SetSource has read it.
            using (stream)
            {
                image.SetSource(stream);
            }
            return image;
        }

        private static Contact FindContact(string phoneNumber)
        {
            // This is a linear scan in which the first contact with any matching number wins, so
            // two contacts sharing a number always resolve to the earlier one.
            return m_PhoneContacts.FirstOrDefault(c => c.PhoneNumbers.Any(v => HelperPhoneNumber.IsSamePhoneNumber(v.PhoneNumber, phoneNumber)));
        }
    }
}
