/*
 * Keeps its own Popup whose child is the control itself, so Show and Hide only toggle the popup.
 * Selection lives on the Person objects: the check box handlers write IsSelected, and OK flattens
 * all groups and passes the selected people on as a list. IsSelected is reset for every person at
 * construction, so each new chooser starts with nothing selected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace QuickTransferV2
{
    /// <summary>
    /// Contact chooser shown in a popup over the send page: the phone's contacts grouped by first
    /// letter, each one checked or not; OK hands the checked ones to OnChooserCompleted.
    /// </summary>
    public partial class SelectContacts : UserControl
    {
        #region Fields
        public delegate void ChooserCompleted(object sender, IEnumerable<Person> value);
        /// <summary>
        /// Raised only from OK, after the popup is hidden; Cancel hides without raising it.
        /// </summary>
        public event ChooserCompleted OnChooserCompleted;

        private Popup m_Popup = new Popup();
        private PeopleByFirstName m_People;
        #endregion

        public SelectContacts()
        {
            InitializeComponent();

            m_People = new PeopleByFirstName();
            foreach (PeopleInGroup group in m_People)
            {
                // Cleared before the list is bound, so no one starts selected.
                group.ForEach(p => p.IsSelected = false);
            }
            this.lstContactGroups.ItemsSource = m_People;
            // The control becomes the popup's child here; nothing shows until Show opens the
            // popup.
            m_Popup.Child = this;
        }

        #region Properties
        public bool IsOpen
        {
            get { return m_Popup.IsOpen; }
        }
        #endregion

        #region Methods
        public void Show()
        {
            m_Popup.IsOpen = true;
        }

        public void Hide()
        {
            m_Popup.IsOpen = false;
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Casts the check box's DataContext to Person; any other DataContext throws
        /// InvalidCastException.
        /// </summary>
        private void chkPerson_Checked(object sender, RoutedEventArgs e)
        {
            ((Person)((FrameworkElement)sender).DataContext).IsSelected = true;
        }

        private void chkPerson_Unchecked(object sender, RoutedEventArgs e)
        {
            ((Person)((FrameworkElement)sender).DataContext).IsSelected = false;
        }

        private void butOK_Click(object sender, RoutedEventArgs e)
        {
            // Hidden first, so the handler sees the popup already closed.
            Hide();
            if (OnChooserCompleted != null)
            {
                // ToList takes a snapshot, so later check changes don't alter the list handed out;
                // with nothing checked the list is empty, not null.
                OnChooserCompleted(this, m_People.SelectMany(g => g).Where(p => p.IsSelected).ToList());
            }
        }

        private void butCancel_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }
        #endregion
    }
}
