// Stands in for Silverlight's System.Windows.Controls.Control: enabled state, fonts, brushes and focus.
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        #region Fields
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(Control), new PropertyMetadata(true));
        internal static Control s_Focused;
        #endregion

        #region Properties
        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; } = 20;
        public Brush Foreground { get; set; }
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Always returns true and takes focus even when the control is disabled or not shown,
        /// where Silverlight returns false in those cases.
        /// </summary>
        public bool Focus()
        {
            if (s_Focused != this)
            {
                Control old = s_Focused;
                s_Focused = this;
                if (old != null)
                    old.RaiseLostFocus();
                RaiseGotFocus();
            }
            return true;
        }
        #endregion
    }
}
