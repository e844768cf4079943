// Stands in for the phone's Microsoft.Phone.Controls.Pivot: a selector of PivotItems (given or made from ItemsSource + ItemTemplate);
// changing the selection raises SelectionChanged, and LoadedPivotItem once the pivot is loaded. The device's swipe moves it;
// its screen shows the header of each item made from ItemsSource (HeaderTemplate built on the item, or the item's text).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Microsoft.Phone.Controls
{
    public class Pivot : Selector
    {
        #region Events
        public event EventHandler<PivotItemEventArgs> LoadedPivotItem;
        #endregion

        #region Properties
        public DataTemplate HeaderTemplate { get; set; }
        #endregion

        #region Methods
        internal IEnumerable<UIElement> Headers()
        {
            foreach (object item in Items)
            {
                if (item is PivotItem)
                    continue;
                FrameworkElement header = HeaderTemplate == null ? new TextBlock { Text = item.ToString() } : (FrameworkElement)HeaderTemplate.LoadContent();
                header.DataContext = item;
                yield return header;
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new PivotItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is PivotItem;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (SelectedIndex < 0 && Items.Count > 0)
                SelectedIndex = 0;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (m_IsLoaded)
                OnLoaded();
        }

        internal override void OnLoaded()
        {
            PivotItem now = ItemContainerGenerator.ContainerFromIndex(SelectedIndex) as PivotItem;
            if (now != null && LoadedPivotItem != null)
                LoadedPivotItem(this, new PivotItemEventArgs(now));
        }
        #endregion
    }
}
