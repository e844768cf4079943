// Stands in for Silverlight's System.Windows.Controls.MediaElement: plays nothing.
namespace System.Windows.Controls
{
    public class MediaElement : FrameworkElement
    {
        #region Properties
        public Uri Source { get; set; }
        #endregion

        #region Methods
        public void Play()
        {
        }
        #endregion
    }
}
