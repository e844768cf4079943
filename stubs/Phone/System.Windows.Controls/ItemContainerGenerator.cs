// Stands in for Silverlight's System.Windows.Controls.ItemContainerGenerator.
namespace System.Windows.Controls
{
    public class ItemContainerGenerator
    {
        #region Fields
        private readonly ItemsControl m_Owner;
        #endregion

        internal ItemContainerGenerator(ItemsControl owner)
        {
            m_Owner = owner;
        }

        #region Methods
        public DependencyObject ContainerFromItem(object item)
        {
            int index = m_Owner.Items.IndexOf(item);
            return ContainerFromIndex(index);
        }

        public DependencyObject ContainerFromIndex(int index)
        {
            return index >= 0 && index < m_Owner.m_Containers.Count ? m_Owner.m_Containers[index] : null;
        }
        #endregion
    }
}
