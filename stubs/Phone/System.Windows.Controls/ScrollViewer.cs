// Stands in for Silverlight's System.Windows.Controls.ScrollViewer: the offset is kept, nothing scrolls visibly.
namespace System.Windows.Controls
{
    public class ScrollViewer : ContentControl
    {
        #region Fields
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyProperty.RegisterAttached("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(ScrollViewer), new PropertyMetadata(ScrollBarVisibility.Visible));
        #endregion

        #region Properties
        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        public double VerticalOffset { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Stores the offset as given, even below zero or past the content. Silverlight keeps it
        /// within 0 and ScrollableHeight.
        /// </summary>
        public void ScrollToVerticalOffset(double offset)
        {
            VerticalOffset = offset;
        }

        public static void SetVerticalScrollBarVisibility(DependencyObject element, ScrollBarVisibility value)
        {
            element.SetValue(VerticalScrollBarVisibilityProperty, value);
        }
        #endregion
    }
}
