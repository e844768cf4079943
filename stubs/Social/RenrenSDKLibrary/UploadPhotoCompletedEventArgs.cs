// Stands in for the Renren SDK's UploadPhotoCompletedEventArgs: Error is null when the photo was posted.
using System;

namespace RenrenSDKLibrary
{
    public class UploadPhotoCompletedEventArgs : EventArgs
    {
        #region Properties
        public Exception Error { get; set; }
        #endregion
    }
}
