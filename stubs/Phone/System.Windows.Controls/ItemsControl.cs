// Stands in for Silverlight's System.Windows.Controls.ItemsControl: Items or ItemsSource, one container (and ItemTemplate tree) per item,
// kept in step with INotifyCollectionChanged.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Markup;

namespace System.Windows.Controls
{
    [ContentProperty("Items")]
    public class ItemsControl : Control
    {
        #region Fields
        private readonly ItemCollection m_Items;
        private IEnumerable m_ItemsSource;
        private DataTemplate m_ItemTemplate;
        internal readonly List<UIElement> m_Containers = new List<UIElement>();
        private ItemContainerGenerator m_Generator;
        #endregion

        public ItemsControl()
        {
            m_Items = new ItemCollection(this);
        }

        #region Properties
        public ItemCollection Items
        {
            get { return m_Items; }
        }

        public IEnumerable ItemsSource
        {
            get { return m_ItemsSource; }
            set
            {
                INotifyCollectionChanged old = m_ItemsSource as INotifyCollectionChanged;
                if (old != null)
                    old.CollectionChanged -= OnSourceChanged;
                m_ItemsSource = value;
                INotifyCollectionChanged now = value as INotifyCollectionChanged;
                if (now != null)
                    now.CollectionChanged += OnSourceChanged;
                m_Items.Reload(value);
                Regenerate();
            }
        }

        public DataTemplate ItemTemplate
        {
            get { return m_ItemTemplate; }
            set
            {
                m_ItemTemplate = value;
                Regenerate();
            }
        }

        /// <summary>
        /// Only stored: the containers become direct children of the control, and no panel is ever
        /// built from this template.
        /// </summary>
        public ItemsPanelTemplate ItemsPanel { get; set; }

        public string DisplayMemberPath { get; set; }

        public ItemContainerGenerator ItemContainerGenerator
        {
            get { return m_Generator ?? (m_Generator = new ItemContainerGenerator(this)); }
        }
        #endregion

        #region Methods
        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            m_Items.Reload(m_ItemsSource);
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0 && e.NewStartingIndex <= m_Containers.Count)
            {
                for (int i = 0; i < e.NewItems.Count; i++)
                    InsertContainer(e.NewStartingIndex + i, e.NewItems[i]);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0 && e.OldStartingIndex + e.OldItems.Count <= m_Containers.Count)
            {
                for (int i = 0; i < e.OldItems.Count; i++)
                {
                    DetachChild(m_Containers[e.OldStartingIndex]);
                    m_Containers.RemoveAt(e.OldStartingIndex);
                }
            }
            else
            {
                Regenerate();
                return;
            }
            OnItemsChanged(e);
        }

        internal void Regenerate()
        {
            foreach (UIElement c in m_Containers)
                DetachChild(c);
            m_Containers.Clear();
            for (int i = 0; i < m_Items.Count; i++)
                InsertContainer(i, m_Items[i]);
            OnItemsChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void InsertContainer(int index, object item)
        {
            DependencyObject container = IsItemItsOwnContainerOverride(item) ? (DependencyObject)item : GetContainerForItemOverride();
            if (container != item)
            {
                FrameworkElement fe = container as FrameworkElement;
                if (fe != null)
                    fe.DataContext = item;
            }
            PrepareContainerForItemOverride(container, item);
            UIElement element = container as UIElement;
            if (element != null)
            {
                m_Containers.Insert(index, element);
                AttachChild(element);
            }
        }

        protected virtual DependencyObject GetContainerForItemOverride()
        {
            // Silverlight's ItemsControl gives a ContentPresenter as the default container, not a
            // ContentControl.
            return new ContentControl();
        }

        protected virtual bool IsItemItsOwnContainerOverride(object item)
        {
            return item is UIElement;
        }

        protected virtual void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            ContentControl cc = element as ContentControl;
            if (cc != null && element != item)
            {
                cc.ContentTemplate = m_ItemTemplate;
                // DisplayMemberPath is read as a single property name on the item's type, where
                // Silverlight accepts a binding path such as A.B.
                cc.Content = m_ItemTemplate == null && !string.IsNullOrEmpty(DisplayMemberPath) && item != null ? item.GetType().GetProperty(DisplayMemberPath).GetValue(item) : item;
            }
        }

        protected virtual void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
        }

        internal override IEnumerable<UIElement> GetVisualChildren()
        {
            return m_Containers.ToArray();
        }

        internal int IndexOfContainer(DependencyObject container)
        {
            return m_Containers.IndexOf(container as UIElement);
        }
        #endregion
    }
}
