// Stands in for the Renren SDK's UploadPhotoCompletedHandler: the photo upload result callback.
namespace RenrenSDKLibrary
{
    public delegate void UploadPhotoCompletedHandler(object sender, UploadPhotoCompletedEventArgs e);
}
