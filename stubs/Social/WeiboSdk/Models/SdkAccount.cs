// Stands in for the Sina Weibo account behind a sign-in: the token pair it is given.
namespace WeiboSdk.Models
{
    internal static class SdkAccount
    {
        internal static SdkAuth2Res SignIn(string account)
        {
            return new SdkAuth2Res { accesssToken = "sina-" + account, refleshToken = "sina-refresh-" + account };
        }
    }
}
