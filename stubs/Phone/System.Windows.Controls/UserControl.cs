// Stands in for Silverlight's System.Windows.Controls.UserControl.
using System.Collections.Generic;
using System.Windows.Markup;

namespace System.Windows.Controls
{
    [ContentProperty("Content")]
    public class UserControl : Control
    {
        #region Fields
        private UIElement m_Content;
        #endregion

        #region Properties
        /// <summary>
        /// Public here; Silverlight's UserControl declares Content protected.
        /// </summary>
        public UIElement Content
        {
            get { return m_Content; }
            set
            {
                DetachChild(m_Content);
                m_Content = value;
                AttachChild(value);
            }
        }
        #endregion

        #region Methods
        internal override IEnumerable<UIElement> GetVisualChildren()
        {
            if (m_Content != null)
                yield return m_Content;
        }
        #endregion
    }
}
