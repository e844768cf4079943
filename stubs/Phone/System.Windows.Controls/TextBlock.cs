// Stands in for Silverlight's System.Windows.Controls.TextBlock.
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls
{
    [ContentProperty("Text")]
    public class TextBlock : FrameworkElement
    {
        #region Fields
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBlock), new PropertyMetadata(""));
        #endregion

        #region Properties
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value ?? ""); }
        }

        /// <summary>
        /// Stays null unless set. It does not inherit from parents as Silverlight's Foreground
        /// does.
        /// </summary>
        public Brush Foreground { get; set; }
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; } = 20;
        public TextWrapping TextWrapping { get; set; } = TextWrapping.NoWrap;
        public TextTrimming TextTrimming { get; set; }
        #endregion
    }
}
