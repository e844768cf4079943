// Stand-in for Microsoft.Phone.Tasks.PhotoChooserTask: waits for the device's `photo FILE` / `photo cancel` (PhoneHost.PendingPhoto).
using System.Windows;

namespace Microsoft.Phone.Tasks
{
    public sealed class PhotoChooserTask : ChooserBase<PhotoResult>
    {
        #region Methods

        public override void Show()
        {
            PhoneHost.PendingPhoto = path => RaiseCompleted(PhotoResult.FromFile(path));
        }

        #endregion
    }
}
