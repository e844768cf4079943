// Stand-in for the toolkit's Microsoft.Phone.Controls.MultiselectList: a list whose items can be checked once selection is enabled
// (the device checks item N through ItemContainerGenerator.ContainerFromIndex(N) as MultiselectItem, IsSelected).
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class MultiselectList : ItemsControl
    {
        #region Fields

        private bool m_IsSelectionEnabled;
        private List<object> m_SelectedItems = new List<object>();

        #endregion

        #region Properties

        public IList SelectedItems
        {
            get { return m_SelectedItems; }
        }

        /// <summary>
        /// A plain property in this stub, with no IsSelectionEnabledChanged event; the toolkit's is
        /// a dependency property and raises that event when it changes.
        /// </summary>
        public bool IsSelectionEnabled
        {
            get { return m_IsSelectionEnabled; }
            set
            {
                if (value == m_IsSelectionEnabled)
                {
                    return;
                }
                m_IsSelectionEnabled = value;
                if (!value && m_SelectedItems.Count > 0)
                {
                    object[] removed = m_SelectedItems.ToArray();
                    m_SelectedItems.Clear();
                    foreach (MultiselectItem container in m_Containers.OfType<MultiselectItem>())
                    {
                        container.m_IsSelected = false;
                    }
                    RaiseSelectionChanged(removed, new object[0]);
                }
            }
        }

        #endregion

        #region Events

        public event SelectionChangedEventHandler SelectionChanged;

        #endregion

        #region Methods

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MultiselectItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is MultiselectItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            MultiselectItem container = element as MultiselectItem;
            if (container != null)
            {
                container.m_Owner = this;
                container.m_Item = item;
                container.m_IsSelected = m_SelectedItems.Contains(item);
            }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            object[] removed = m_SelectedItems.Where(item => !Items.Contains(item)).ToArray();
            if (removed.Length > 0)
            {
                m_SelectedItems.RemoveAll(item => removed.Contains(item));
                RaiseSelectionChanged(removed, new object[0]);
            }
            base.OnItemsChanged(e);
        }

        internal void OnItemSelected(object item, bool selected)
        {
            if (selected)
            {
                IsSelectionEnabled = true;
                m_SelectedItems.Add(item);
                RaiseSelectionChanged(new object[0], new[] { item });
            }
            else if (m_SelectedItems.Remove(item))
            {
                RaiseSelectionChanged(new[] { item }, new object[0]);
            }
        }

        private void RaiseSelectionChanged(IList removed, IList added)
        {
            SelectionChangedEventHandler handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, new SelectionChangedEventArgs(removed, added) { OriginalSource = this });
            }
        }

        #endregion
    }
}
