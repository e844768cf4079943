// Stand-in for the toolkit's Microsoft.Phone.Controls.GestureEventArgs (distinct from System.Windows.Input.GestureEventArgs).
using System;

namespace Microsoft.Phone.Controls
{
    public class GestureEventArgs : EventArgs
    {
        #region Properties

        public object OriginalSource { get; internal set; }

        #endregion
    }
}
