// Stands in for the Renren SDK's LoginCompletedHandler: the sign-in result callback.
namespace RenrenSDKLibrary
{
    public delegate void LoginCompletedHandler(object sender, LoginCompletedEventArgs e);
}
