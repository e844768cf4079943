// Stand-in for Microsoft.Phone.Tasks.CameraCaptureTask: waits for the device's `photo FILE` / `photo cancel` (PhoneHost.PendingPhoto).
using System.Windows;

namespace Microsoft.Phone.Tasks
{
    public sealed class CameraCaptureTask : ChooserBase<PhotoResult>
    {
        #region Methods

        public override void Show()
        {
            PhoneHost.PendingPhoto = path => RaiseCompleted(PhotoResult.FromFile(path));
        }

        #endregion
    }
}
