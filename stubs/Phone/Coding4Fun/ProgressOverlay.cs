// Stand-in for Coding4Fun.Phone.Controls.ProgressOverlay: a busy overlay whose Content is shown while it is visible.
using System.Windows;
using System.Windows.Controls;

namespace Coding4Fun.Phone.Controls
{
    public class ProgressOverlay : ContentControl
    {
        #region Methods

        public void Show()
        {
            Visibility = Visibility.Visible;
        }

        public void Hide()
        {
            Visibility = Visibility.Collapsed;
        }

        #endregion
    }
}
