// Stands in for Silverlight's System.Windows.Controls.ListBox.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls.Primitives;

namespace System.Windows.Controls
{
    public class ListBox : Selector
    {
        #region Properties
        public IList SelectedItems
        {
            get { return SelectedItem == null ? new List<object>() : new List<object> { SelectedItem }; }
        }
        #endregion

        #region Methods
        public void ScrollIntoView(object item)
        {
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ListBoxItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is ListBoxItem;
        }
        #endregion
    }
}
