// Stands in for the Sina Weibo SDK's SendCompletedEventArgs: whether a share was posted.
using System;

namespace WeiboSdk
{
    public class SendCompletedEventArgs : EventArgs
    {
        #region Properties
        public bool IsSendSuccess { get; set; }
        #endregion
    }
}
