// Stands in for Silverlight's System.Windows.Controls.UIElementCollection: a panel's children, parented as they are added.
using System.Collections.ObjectModel;

namespace System.Windows.Controls
{
    public class UIElementCollection : Collection<UIElement>
    {
        #region Fields
        private readonly UIElement m_Owner;
        #endregion

        internal UIElementCollection(UIElement owner)
        {
            m_Owner = owner;
        }

        #region Methods
        internal UIElement[] ToArray()
        {
            UIElement[] items = new UIElement[Count];
            CopyTo(items, 0);
            return items;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            m_Owner.AttachChild(item);
        }

        protected override void SetItem(int index, UIElement item)
        {
            m_Owner.DetachChild(this[index]);
            base.SetItem(index, item);
            m_Owner.AttachChild(item);
        }

        protected override void RemoveItem(int index)
        {
            m_Owner.DetachChild(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (UIElement item in this)
                m_Owner.DetachChild(item);
            base.ClearItems();
        }
        #endregion
    }
}
