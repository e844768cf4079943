/*
 * Hands out one shared set of brush and bitmap resources through instance properties, so every
 * ThemeResources object returns the same objects, and reports whether code runs inside a design
 * tool.
 */
using System.ComponentModel;

namespace ThemesPackage
{
    public class ThemeResources
    {
        /// <summary>
        /// Static and created once for the type; replacing either field changes what every
        /// instance's property returns.
        /// </summary>
        static public Themes_Normal.BrushResources _brushResources = new Themes_Normal.BrushResources();
        static public Themes_Normal.BmpImageResources _bmpImageResources = new Themes_Normal.BmpImageResources();

        public ThemeResources()
        {
        }

        public Themes_Normal.BrushResources BrushResources
        {
            get
            {
                return _brushResources;
            }
        }

        public Themes_Normal.BmpImageResources BmpImageResources
        {
            get
            {
                return _bmpImageResources;
            }
        }

        public static bool IsInDesignMode()
        {
            bool? isDT = DesignerProperties.IsInDesignTool;
            // An unknown value counts as design mode.
            if (isDT == null)
                return true;
            if (isDT.HasValue && isDT == true)
                return true;
            return false;
        }

    }
}
