// Stands in for Silverlight's System.Windows.Controls.Border.
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls
{
    [ContentProperty("Child")]
    public class Border : FrameworkElement
    {
        #region Fields
        private UIElement m_Child;
        #endregion

        #region Properties
        public UIElement Child
        {
            get { return m_Child; }
            set
            {
                DetachChild(m_Child);
                m_Child = value;
                AttachChild(value);
            }
        }

        /// <summary>
        /// These are plain properties here, not dependency properties as in Silverlight.
        /// </summary>
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public Thickness BorderThickness { get; set; }
        public CornerRadius CornerRadius { get; set; }
        public Thickness Padding { get; set; }
        #endregion

        #region Methods
        internal override IEnumerable<UIElement> GetVisualChildren()
        {
            if (m_Child != null)
                yield return m_Child;
        }
        #endregion
    }
}
