// Stands in for Silverlight's System.Windows.Controls.ItemCollection: the items of an ItemsControl (a copy of ItemsSource when set).
using System.Collections;
using System.Collections.ObjectModel;

namespace System.Windows.Controls
{
    public class ItemCollection : Collection<object>
    {
        #region Fields
        private readonly ItemsControl m_Owner;
        private bool m_Loading;
        #endregion

        internal ItemCollection(ItemsControl owner)
        {
            m_Owner = owner;
        }

        #region Methods
        internal void Reload(IEnumerable source)
        {
            m_Loading = true;
            Items.Clear();
            if (source != null)
            {
                foreach (object item in source)
                    Items.Add(item);
            }
            m_Loading = false;
        }

        /// <summary>
        /// Edits are accepted and rebuild the containers even while ItemsSource is set, where
        /// Silverlight throws InvalidOperationException; the next ItemsSource change reloads over
        /// them.
        /// </summary>
        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            Changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed();
        }

        protected override void SetItem(int index, object item)
        {
            base.SetItem(index, item);
            Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed();
        }

        private void Changed()
        {
            if (!m_Loading)
                m_Owner.Regenerate();
        }
        #endregion
    }
}
