// Stands in for Silverlight's System.Windows.Controls.ContentControl: Content (an element, or data shown through ContentTemplate).
using System.Collections.Generic;
using System.Windows.Markup;

namespace System.Windows.Controls
{
    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        #region Fields
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(ContentControl), new PropertyMetadata(null, OnContentChanged));
        private DataTemplate m_ContentTemplate;
        internal UIElement m_ContentChild;
        #endregion

        #region Properties
        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public DataTemplate ContentTemplate
        {
            get { return m_ContentTemplate; }
            set
            {
                m_ContentTemplate = value;
                UpdateContentChild();
            }
        }
        #endregion

        #region Methods
        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ContentControl c = (ContentControl)d;
            c.UpdateContentChild();
            c.OnContentChanged(e.OldValue, e.NewValue);
        }

        protected virtual void OnContentChanged(object oldContent, object newContent)
        {
        }

        internal void UpdateContentChild()
        {
            DetachChild(m_ContentChild);
            object content = Content;
            m_ContentChild = content as UIElement;
            // Content that is neither an element nor given a template gets no visual child here,
            // where Silverlight shows its text in a TextBlock.
            if (m_ContentChild == null && content != null && m_ContentTemplate != null)
                m_ContentChild = m_ContentTemplate.LoadContent() as UIElement;
            AttachChild(m_ContentChild);
        }

        internal override IEnumerable<UIElement> GetVisualChildren()
        {
            if (m_ContentChild != null)
                yield return m_ContentChild;
        }
        #endregion
    }
}
