// Stands in for Silverlight's System.Windows.Controls.TextBox: Text with TextChanged (the device types into it).
using System.Windows.Input;

namespace System.Windows.Controls
{
    public class TextBox : Control
    {
        #region Fields
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBox), new PropertyMetadata("", OnTextChanged));
        #endregion

        #region Properties
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value ?? ""); }
        }

        /// <summary>
        /// Only stored here. Unlike Silverlight, it is not kept within the text length and moves
        /// nothing.
        /// </summary>
        public int SelectionStart { get; set; }
        public bool AcceptsReturn { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public InputScope InputScope { get; set; }
        #endregion

        #region Events
        public event TextChangedEventHandler TextChanged;
        #endregion

        #region Methods
        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TextBox box = (TextBox)d;
            box.OnTextChanged(new TextChangedEventArgs { OriginalSource = box });
            box.UpdateSources("Text");
        }

        protected virtual void OnTextChanged(TextChangedEventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, e);
        }
        #endregion
    }
}
