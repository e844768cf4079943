// Stand-in for the toolkit's Microsoft.Phone.Controls.GestureService: the attached GestureListener of an element.
using System.Windows;

namespace Microsoft.Phone.Controls
{
    public static class GestureService
    {
        #region Fields

        public static readonly DependencyProperty GestureListenerProperty = DependencyProperty.RegisterAttached("GestureListener", typeof(GestureListener), typeof(GestureService), null);

        #endregion

        #region Methods

        public static GestureListener GetGestureListener(DependencyObject obj)
        {
            // Gives null when no listener is attached; the toolkit instead creates a new listener,
            // attaches it and returns it.
            return (GestureListener)obj.GetValue(GestureListenerProperty);
        }

        public static void SetGestureListener(DependencyObject obj, GestureListener value)
        {
            obj.SetValue(GestureListenerProperty, value);
        }

        #endregion
    }
}
