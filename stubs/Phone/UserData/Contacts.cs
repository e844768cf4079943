// Stand-in for Microsoft.Phone.UserData.Contacts: the phone's address book, read from the file named by QT_CONTACTS ("Display Name;phone" lines).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Microsoft.Phone.UserData
{
    public sealed class Contacts
    {
        #region Events

        public event EventHandler<ContactsSearchEventArgs> SearchCompleted;

        #endregion

        #region Methods

        public void SearchAsync(string filter, FilterKind filterKind, object state)
        {
            Task.Run(() =>
            {
                IEnumerable<Contact> results = Load();
                // Only DisplayName and PhoneNumber filters are applied; any other kind, such as
                // EmailAddress or PinnedToStart, returns every contact, whereas the phone filters
                // by that kind.
                if (!string.IsNullOrEmpty(filter) && filterKind == FilterKind.DisplayName)
                {
                    results = results.Where(c => c.DisplayName.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0);
                }
                else if (!string.IsNullOrEmpty(filter) && filterKind == FilterKind.PhoneNumber)
                {
                    string digits = Digits(filter);
                    results = results.Where(c => c.PhoneNumbers.Any(n => Digits(n.PhoneNumber).EndsWith(digits, StringComparison.Ordinal)));
                }
                EventHandler<ContactsSearchEventArgs> handler = SearchCompleted;
                if (handler != null)
                {
                    // The state argument is dropped; the phone's event args hand it back as State,
                    // together with the filter and its kind.
                    handler(this, new ContactsSearchEventArgs(results.ToList()));
                }
            });
        }

        private static string Digits(string text)
        {
            return new string(text.Where(char.IsDigit).ToArray());
        }

        private static List<Contact> Load()
        {
            List<Contact> contacts = new List<Contact>();
            string file = Environment.GetEnvironmentVariable("QT_CONTACTS");
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return contacts;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                int split = line.LastIndexOf(';');
                if (split <= 0)
                {
                    continue;
                }
                string name = line.Substring(0, split).Trim();
                Contact contact = contacts.FirstOrDefault(c => c.DisplayName == name);
                if (contact == null)
                {
                    contacts.Add(contact = new Contact(name));
                }
                contact.m_PhoneNumbers.Add(new ContactPhoneNumber(line.Substring(split + 1).Trim()));
            }
            return contacts;
        }

        #endregion
    }
}
