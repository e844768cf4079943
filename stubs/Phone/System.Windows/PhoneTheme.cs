// Stands in for the phone's built-in theme resources (dark theme, blue accent) that {StaticResource Phone...} keys name.
using System.Windows.Media;

namespace System.Windows
{
    internal static class PhoneTheme
    {
        #region Methods
        internal static object Get(string key)
        {
            switch (key)
            {
                case "PhoneFontFamilyNormal": return new FontFamily("Segoe WP");
                case "PhoneFontSizeNormal": return 20.0;
                case "PhoneFontSizeLarge": return 32.0;
                case "PhoneForegroundColor": return Colors.White;
                case "PhoneBackgroundColor": return Colors.Black;
                case "PhoneAccentColor": return Color.FromArgb(255, 27, 161, 226);
                case "PhoneForegroundBrush": return new SolidColorBrush(Colors.White);
                case "PhoneBackgroundBrush": return new SolidColorBrush(Colors.Black);
                case "PhoneAccentBrush": return new SolidColorBrush(Color.FromArgb(255, 27, 161, 226));
                case "PhoneChromeBrush": return new SolidColorBrush(Color.FromArgb(255, 31, 31, 31));
                case "PhoneDisabledBrush": return new SolidColorBrush(Color.FromArgb(102, 255, 255, 255));
                case "PhoneSubtleBrush": return new SolidColorBrush(Color.FromArgb(153, 255, 255, 255));
                case "PhoneTextNormalStyle": return TextStyle("Segoe WP", 20, Colors.White);
                case "PhoneTextSubtleStyle": return TextStyle("Segoe WP", 20, Color.FromArgb(153, 255, 255, 255));
                case "PhoneTextLargeStyle": return TextStyle("Segoe WP SemiLight", 32, Colors.White);
                case "PhoneTextTitle1Style": return TextStyle("Segoe WP SemiLight", 72, Colors.White);
                case "PhoneTextTitle2Style": return TextStyle("Segoe WP SemiLight", 32, Colors.White);
                // A key missing from this list gives null, and the values never follow a light
                // theme or another accent chosen on the phone, as the phone's own theme resources
                // do.
                default: return null;
            }
        }

        private static Style TextStyle(string font, double size, Color color)
        {
            Style style = new Style(typeof(Controls.TextBlock));
            style.Setters.Add(new Setter("FontFamily", new FontFamily(font)));
            style.Setters.Add(new Setter("FontSize", size));
            style.Setters.Add(new Setter("Foreground", new SolidColorBrush(color)));
            style.Setters.Add(new Setter("Margin", new Thickness(12, 0, 12, 0)));
            return style;
        }
        #endregion
    }
}
