// Stands in for Silverlight's System.Windows.Controls.ListBox: its template's vertical scroll bar follows drags over the list.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public class ListBox : Selector
    {
        #region Fields
        private readonly ScrollBar m_VerticalScrollBar = new ScrollBar { Visibility = Visibility.Collapsed };
        #endregion

        public ListBox()
        {
            AttachChild(m_VerticalScrollBar);
            ManipulationDelta += OnManipulationDelta;
        }

        #region Properties
        public IList SelectedItems
        {
            // Builds a new list on each call, holding at most the one selected item. Unlike
            // Silverlight's live SelectedItems, changing this list selects nothing.
            get { return SelectedItem == null ? new List<object>() : new List<object> { SelectedItem }; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Does nothing here, while Silverlight scrolls the list to show the item.
        /// </summary>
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

        internal override IEnumerable<UIElement> GetVisualChildren()
        {
            return base.GetVisualChildren().Concat(new UIElement[] { m_VerticalScrollBar });
        }

        private void OnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            m_VerticalScrollBar.Maximum = Math.Max(0, base.GetVisualChildren().Sum(Extent) - ActualHeight);
            m_VerticalScrollBar.Value = Math.Min(m_VerticalScrollBar.Maximum, Math.Max(0, m_VerticalScrollBar.Value - e.DeltaManipulation.Translation.Y));
        }

        private static double Extent(UIElement element)
        {
            FrameworkElement fe = element as FrameworkElement;
            if (fe == null || fe.Visibility != Visibility.Visible)
                return 0;
            List<double> inner = fe.GetVisualChildren().Select(Extent).ToList();
            StackPanel panel = fe as StackPanel;
            double size = !double.IsNaN(fe.Height) || inner.Count == 0 ? fe.ActualHeight : panel != null && panel.Orientation == Orientation.Vertical ? inner.Sum() : inner.Max();
            return size + fe.Margin.Top + fe.Margin.Bottom;
        }
        #endregion
    }
}
