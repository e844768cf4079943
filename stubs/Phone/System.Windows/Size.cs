// Stands in for Silverlight's System.Windows.Size.
namespace System.Windows
{
    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }

        /// <summary>
        /// Empty here is 0 by 0, unlike Silverlight, where Size.Empty has negative infinity for
        /// both Width and Height.
        /// </summary>
        public static Size Empty
        {
            get { return new Size(); }
        }
    }
}
