// Stand-in for Microsoft.Phone.UserData.ContactsSearchEventArgs: the result of Contacts.SearchAsync.
using System;
using System.Collections.Generic;

namespace Microsoft.Phone.UserData
{
    /// <summary>
    /// Carries only Results; the phone's class also has Filter, FilterKind and State.
    /// </summary>
    public sealed class ContactsSearchEventArgs : EventArgs
    {
        #region Constructor

        internal ContactsSearchEventArgs(IEnumerable<Contact> results)
        {
            Results = results;
        }

        #endregion

        #region Properties

        public IEnumerable<Contact> Results { get; private set; }

        #endregion
    }
}
