// Stands in for Silverlight's System.Windows.Controls.Primitives.ToggleButton: IsChecked toggled by a click, Checked/Unchecked.
namespace System.Windows.Controls.Primitives
{
    public class ToggleButton : ButtonBase
    {
        #region Fields
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ToggleButton), new PropertyMetadata(false, OnIsCheckedChanged));
        #endregion

        #region Properties
        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }
        #endregion

        #region Events
        public event RoutedEventHandler Checked;
        public event RoutedEventHandler Unchecked;
        #endregion

        #region Methods
        private static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ToggleButton b = (ToggleButton)d;
            bool? value = (bool?)e.NewValue;
            // A null IsChecked raises Unchecked here, while Silverlight raises Indeterminate for
            // it.
            RoutedEventHandler handler = value == true ? b.Checked : b.Unchecked;
            if (handler != null)
            {
                handler(b, new RoutedEventArgs { OriginalSource = b });
            }
            b.UpdateSources("IsChecked");
        }

        protected override void OnClick()
        {
            OnToggle();
            base.OnClick();
        }

        protected internal virtual void OnToggle()
        {
            // Never gives null, because there is no three-state cycle as in Silverlight.
            IsChecked = IsChecked != true;
        }
        #endregion
    }
}
