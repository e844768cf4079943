// Stand-in for the toolkit's Microsoft.Phone.Controls.MultiselectItem: the container of one MultiselectList item, with its check state.
using System.Windows.Controls;

namespace Microsoft.Phone.Controls
{
    public class MultiselectItem : ContentControl
    {
        #region Fields

        internal MultiselectList m_Owner;
        internal object m_Item;
        internal bool m_IsSelected;

        #endregion

        #region Properties

        public bool IsSelected
        {
            get { return m_IsSelected; }
            set
            {
                if (value != m_IsSelected)
                {
                    m_IsSelected = value;
                    if (m_Owner != null)
                    {
                        m_Owner.OnItemSelected(m_Item, value);
                    }
                }
            }
        }

        #endregion
    }
}
