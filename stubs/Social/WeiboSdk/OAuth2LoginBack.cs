// Stands in for the Sina Weibo SDK's OAuth2LoginBack: the sign-in result callback.
namespace WeiboSdk
{
    public delegate void OAuth2LoginBack(bool isSucess, SdkAuthError err, SdkAuth2Res response);
}
