// Stands in for Silverlight's System.Windows.Controls.Primitives.Popup: IsOpen puts the child among the device's open popups.
using System.Collections.Generic;
using System.Windows.Markup;

namespace System.Windows.Controls.Primitives
{
    [ContentProperty("Child")]
    public class Popup : FrameworkElement
    {
        #region Fields
        internal static readonly List<Popup> s_Open = new List<Popup>();
        private UIElement m_Child;
        private bool m_IsOpen;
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

        public bool IsOpen
        {
            get { return m_IsOpen; }
            set
            {
                if (m_IsOpen == value)
                    return;
                m_IsOpen = value;
                lock (s_Open)
                {
                    if (value)
                        s_Open.Add(this);
                    else
                        s_Open.Remove(this);
                }
                EventHandler handler = value ? Opened : Closed;
                if (value)
                    RaiseLoaded();
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The offsets are only stored. Unlike Silverlight, they place nothing.
        /// </summary>
        public double HorizontalOffset { get; set; }
        public double VerticalOffset { get; set; }
        #endregion

        #region Events
        public event EventHandler Opened;
        public event EventHandler Closed;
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
