// Stands in for Silverlight's System.Windows.Controls.Image: Source (an ImageSource) and Stretch; its natural size is the bitmap's.
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Image : FrameworkElement
    {
        #region Fields
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(ImageSource), typeof(Image), new PropertyMetadata(null));
        #endregion

        #region Properties
        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public Stretch Stretch { get; set; } = Stretch.Uniform;
        #endregion

        #region Events
        /// <summary>
        /// Never raised in this stub, where Silverlight raises it once the source image has loaded.
        /// </summary>
        public event EventHandler<RoutedEventArgs> ImageOpened;
        #endregion

        #region Methods
        internal override Size NaturalSize()
        {
            object source = Source;
            if (source == null)
            {
                return new Size();
            }
            Reflection.PropertyInfo w = source.GetType().GetProperty("PixelWidth");
            Reflection.PropertyInfo h = source.GetType().GetProperty("PixelHeight");
            return w == null || h == null ? new Size() : new Size(Convert.ToDouble(w.GetValue(source)), Convert.ToDouble(h.GetValue(source)));
        }
        #endregion
    }
}
