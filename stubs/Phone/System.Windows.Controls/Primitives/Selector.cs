// Stands in for Silverlight's System.Windows.Controls.Primitives.Selector: SelectedIndex/SelectedItem with SelectionChanged.
using System.Collections.Specialized;

namespace System.Windows.Controls.Primitives
{
    public class Selector : ItemsControl
    {
        #region Fields
        private int m_SelectedIndex = -1;
        #endregion

        #region Properties
        public int SelectedIndex
        {
            get { return m_SelectedIndex; }
            set { Select(value < Items.Count ? value : -1); }
        }

        public object SelectedItem
        {
            get { return m_SelectedIndex >= 0 && m_SelectedIndex < Items.Count ? Items[m_SelectedIndex] : null; }
            set { Select(value == null ? -1 : Items.IndexOf(value)); }
        }

        public object SelectedValue
        {
            // Always SelectedItem here, while Silverlight applies SelectedValuePath first.
            get { return SelectedItem; }
        }
        #endregion

        #region Events
        public event SelectionChangedEventHandler SelectionChanged;
        #endregion

        #region Methods
        internal void Select(int index)
        {
            if (index == m_SelectedIndex)
                return;
            object old = SelectedItem;
            m_SelectedIndex = index;
            object now = SelectedItem;
            for (int i = 0; i < m_Containers.Count; i++)
            {
                ListBoxItem item = m_Containers[i] as ListBoxItem;
                if (item != null)
                    item.IsSelected = i == index;
            }
            OnSelectionChanged(new SelectionChangedEventArgs(old == null ? new object[0] : new[] { old }, now == null ? new object[0] : new[] { now }) { OriginalSource = this });
            UpdateSources("SelectedItem");
            UpdateSources("SelectedIndex");
        }

        protected virtual void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // Inserting or removing an earlier item keeps the index, not the item, unlike
            // Silverlight. Only an index past the end or a Reset clears it.
            if (m_SelectedIndex >= Items.Count || e.Action == NotifyCollectionChangedAction.Reset && m_SelectedIndex >= 0)
                Select(-1);
            base.OnItemsChanged(e);
        }
        #endregion
    }
}
