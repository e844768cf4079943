// Stand-in for the toolkit's Microsoft.Phone.Controls.PhoneTextBox: a TextBox with a hint and an action icon.
using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace Microsoft.Phone.Controls
{
    public class PhoneTextBox : TextBox
    {
        #region Properties

        /// <summary>
        /// A plain property here, so no hint is drawn, unlike the toolkit control.
        /// </summary>
        public string Hint { get; set; }

        public ImageSource ActionIcon { get; set; }

        #endregion

        #region Events

        public event EventHandler ActionIconTapped;

        #endregion

        #region Methods

        public void RaiseActionIconTapped()
        {
            EventHandler handler = ActionIconTapped;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
