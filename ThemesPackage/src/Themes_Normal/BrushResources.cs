/*
 * Exposes a fixed set of colours as SolidColorBrush properties. Every getter builds a new brush on
 * each read, so callers never share one instance, and only the title colour depends on outside
 * state.
 */
using System.Windows.Media;

namespace ThemesPackage.Themes_Normal
{
    public class BrushResources
    {
        /// <summary>
        /// Returns cyan when ThemeResources.IsInDesignMode reports true and white otherwise, so the
        /// design-time and run-time title colours differ.
        /// </summary>
        public SolidColorBrush PhoneTitleColor
        {
            get
            {
                if (ThemeResources.IsInDesignMode())
                {
                    return new SolidColorBrush(Colors.Cyan);
                }
                return new SolidColorBrush(Colors.White);
            }
        }

        public SolidColorBrush PhoneBackgroundColor
        {
            get { return new SolidColorBrush(Colors.Black); }
        }

        public SolidColorBrush PhoneStatusBarColor
        {
            // Color.FromArgb takes alpha first, so 240 of 255 gives white that is about 94 percent
            // opaque.
            get { return new SolidColorBrush(Color.FromArgb(240, 255, 255, 255)); }
        }

        public SolidColorBrush PhoneOverlayColor
        {
            // An alpha of 180 of 255 makes this black about 71 percent opaque, so content beneath
            // it stays faintly visible.
            get { return new SolidColorBrush(Color.FromArgb(180, 0, 0, 0)); }
        }

        public SolidColorBrush PhoneButtonNormalColor
        {
            get
            {
                return new SolidColorBrush(Color.FromArgb(255, 68, 109, 180));
            }
        }

        public SolidColorBrush PhoneToggleButtonColor
        {
            get { return new SolidColorBrush(Color.FromArgb(255, 82, 159, 231)); }
        }
        public SolidColorBrush PhoneButtonPressedColor
        {
            // Each channel is lower than in the normal button colour (49,78,128 against
            // 68,109,180), which gives a darker blue for the pressed state.
            get { return new SolidColorBrush(Color.FromArgb(255, 49, 78, 128)); }
        }
        public SolidColorBrush PhoneButtonDisableColor
        {
            get
            {
                return new SolidColorBrush(Color.FromArgb(255, 127, 127, 127));
            }
        }
        public SolidColorBrush PhoneButtonRedColor
        {
            get
            {
                return new SolidColorBrush(Color.FromArgb(255, 255, 0, 0));
            }
        }
        public SolidColorBrush PhoneButtonPopup
        {
            get
            {
                return new SolidColorBrush(Color.FromArgb(255, 43, 106, 151));
            }
        }
        public SolidColorBrush PhoneMessageList
        {
            get { return new SolidColorBrush(Color.FromArgb(255, 61, 69, 80)); }
        }
        public SolidColorBrush PhoneSendMessage
        {
            get { return new SolidColorBrush(Color.FromArgb(255, 255, 255, 255)); }
        }
        public SolidColorBrush PhoneReceiveMessage
        {
            // Fully opaque green, unlike the opaque white used for sent messages.
            get { return new SolidColorBrush(Color.FromArgb(255, 112, 189, 1)); }
        }
    }
}
