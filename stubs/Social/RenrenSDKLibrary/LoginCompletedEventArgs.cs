// Stands in for the Renren SDK's LoginCompletedEventArgs: Error is null when the sign-in succeeded.
using System;

namespace RenrenSDKLibrary
{
    public class LoginCompletedEventArgs : EventArgs
    {
        #region Properties
        public Exception Error { get; set; }
        #endregion
    }
}
