/*
 * Keeps the list of receiver contacts that a WPF ListBox shows, capped at 20 entries, and turns it
 * into a comma-separated phone string. AddReceiver and RemoveReceiver change ReceiversItems and
 * then move the given ListBox's selection to its last row and scroll that row into view. The
 * ListBox is passed in and not stored, so callers must hand over the box bound to this collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.ComponentModel;
using QuickTransferLibV2.Logs;
using QuickTransferLibV2.Misc;

namespace QuickTransferV2
{
    public class ReceiverContactCollection : INotifyPropertyChanged
    {
               
        public event PropertyChangedEventHandler PropertyChanged;

        #region Helpers

        private void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region  Net peoples Property
        private ObservableCollection<ReceiverContact> m_ReceiversItems = new ObservableCollection<ReceiverContact>();
        /// <summary>
        /// Replacing the whole collection raises PropertyChanged so bindings pick up the new
        /// instance, while Add and Remove on it notify through the collection's own change events.
        /// </summary>
        public ObservableCollection<ReceiverContact> ReceiversItems
        {
            get
            {
                return m_ReceiversItems;
            }
            set
            {
                m_ReceiversItems = value;
                NotifyPropertyChanged("ReceiversItems");
            }
        }

        #endregion

        #region  AddReceiver
        public AddReceiverResult AddReceiver(ListBox lstBox,string phone, string name = null)
        {
            // A full list shows a message and returns RESULT_Full before any other check.
            if (this.ReceiversItems.Count >= 20)
            {
                MessageBox.Show(string.Format(LanguagePackage.Language.INFO_TIP_MSG_RECEIVEREFULL, 20), LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                return AddReceiverResult.RESULT_Full;
            }

            if (!RegexFormat.IsVaildString(name))
            {
                name = phone;              
            }

            // The duplicate test compares each stored PhoneNumber with the formatted form of the
            // incoming phone.
            var existsQuery = from v in this.ReceiversItems
                              where v.PhoneNumber == HelperPhoneNumber.FormatPhoneNumber(phone)
                              select v;

            if (existsQuery.Any())
            {
                return AddReceiverResult.RESULT_Exists;
            }

            // Case-insensitive substring match: with "Tom" and "Tommy" present, adding "tom"
            // matches both, so it is stored as "tom2".
            var sameNameQuery = from v in this.ReceiversItems
                              where v.Name.ToUpper().IndexOf(name.ToUpper()) >= 0
                              select v;
            if (sameNameQuery.Any())
            {
                name += sameNameQuery.Count().ToString();
            }


            ReceiversItems.Add(new ReceiverContact(phone, name));

            // Math.Max gives -1 on an empty list, which clears the selection.
            lstBox.SelectedIndex = Math.Max(-1, lstBox.Items.Count - 1);
            lstBox.UpdateLayout();
            lstBox.ScrollIntoView(lstBox.SelectedItem);

            return AddReceiverResult.RESULT_OK;
        }

        #endregion

        public void RemoveReceiver(ListBox lstBox,string Name)
        {
            if (this.ReceiversItems.Count <= 0)
            {
                return;
            }

            // Name matching here is exact and case-sensitive, and only the first match is removed.
            var existsQuery = from v in this.ReceiversItems
                              where v.Name == Name
                              select v;

            if (existsQuery.Any())
            {
                Logger.LoggerToConsol ("Remove:" + existsQuery.First().Name + " " + existsQuery.First().PhoneNumber);

                ReceiversItems.Remove(existsQuery.First());

                lstBox.SelectedIndex = Math.Max(-1, lstBox.Items.Count - 1);
                lstBox.UpdateLayout();
                lstBox.ScrollIntoView(lstBox.SelectedItem);
            }
        }

        public string GetAllReceivers()
        {
            // With phones "123" and "456" this returns "123,456", and an empty list gives an empty
            // string.
            string strReceivers = string.Empty;

            foreach (ReceiverContact receiver in this.ReceiversItems)
            {
                strReceivers += receiver.PhoneNumber + ",";
            }

            strReceivers = strReceivers.TrimEnd(',');

            return strReceivers;
        }
    }
}
