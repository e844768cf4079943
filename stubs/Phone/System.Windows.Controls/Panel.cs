// Stands in for Silverlight's System.Windows.Controls.Panel: Children and Background.
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls
{
    [ContentProperty("Children")]
    public class Panel : FrameworkElement
    {
        #region Fields
        private UIElementCollection m_Children;
        #endregion

        #region Properties
        public UIElementCollection Children
        {
            get { return m_Children ?? (m_Children = new UIElementCollection(this)); }
        }

        /// <summary>
        /// A plain property here, not a dependency property as in Silverlight.
        /// </summary>
        public Brush Background { get; set; }
        public bool IsItemsHost { get; internal set; }
        #endregion

        #region Methods
        internal override IEnumerable<UIElement> GetVisualChildren()
        {
            return m_Children == null ? new UIElement[0] : m_Children.ToArray();
        }
        #endregion
    }
}
