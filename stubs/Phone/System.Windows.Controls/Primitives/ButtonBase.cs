// Stands in for Silverlight's System.Windows.Controls.Primitives.ButtonBase: Click (raised by the device's tap).
namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        #region Events
        public event RoutedEventHandler Click;
        #endregion

        #region Methods
        public void PerformClick()
        {
            OnClick();
        }

        protected virtual void OnClick()
        {
            if (Click != null)
            {
                Click(this, new RoutedEventArgs { OriginalSource = this });
            }
        }
        #endregion
    }
}
