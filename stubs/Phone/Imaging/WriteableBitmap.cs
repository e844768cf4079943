// Stand-in for System.Windows.Media.Imaging.WriteableBitmap: an editable ARGB pixel array (Render draws nothing: there is no renderer).
namespace System.Windows.Media.Imaging
{
    public sealed class WriteableBitmap : BitmapSource
    {
        #region Constructor

        public WriteableBitmap(int pixelWidth, int pixelHeight)
        {
            m_PixelWidth = pixelWidth;
            m_PixelHeight = pixelHeight;
            m_Pixels = new int[pixelWidth * pixelHeight];
        }

        public WriteableBitmap(BitmapSource source)
        {
            m_PixelWidth = source.m_PixelWidth;
            m_PixelHeight = source.m_PixelHeight;
            m_Pixels = (int[])source.m_Pixels.Clone();
        }

        #endregion

        #region Properties

        public int[] Pixels
        {
            get { return m_Pixels; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing here, where the phone's Invalidate asks for the bitmap to be redrawn.
        /// </summary>
        public void Invalidate()
        {
        }

        public void Render(UIElement element, Transform transform)
        {
        }

        #endregion
    }
}
