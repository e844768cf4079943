// Stands in for the Facebook C# SDK's FacebookApiEventArgs: how an asynchronous Graph call ended.
using System;

namespace Facebook
{
    public class FacebookApiEventArgs : EventArgs
    {
        #region Properties
        public bool Cancelled { get; internal set; }
        public Exception Error { get; internal set; }
        #endregion
    }
}
