// Stands in for Silverlight's System.Windows.Controls.PasswordBox: Password with PasswordChanged.
namespace System.Windows.Controls
{
    public class PasswordBox : Control
    {
        #region Fields
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(string), typeof(PasswordBox), new PropertyMetadata("", OnPasswordChanged));
        #endregion

        #region Properties
        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value ?? ""); }
        }
        #endregion

        #region Events
        public event RoutedEventHandler PasswordChanged;
        #endregion

        #region Methods
        private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PasswordBox box = (PasswordBox)d;
            if (box.PasswordChanged != null)
            {
                box.PasswordChanged(box, new RoutedEventArgs { OriginalSource = box });
            }
            box.UpdateSources("Password");
        }
        #endregion
    }
}
