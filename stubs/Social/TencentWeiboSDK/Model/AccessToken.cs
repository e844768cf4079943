// Stands in for the Tencent Weibo SDK's AccessToken: the token a sign-in gives.
namespace TencentWeiboSDK.Model
{
    public class AccessToken : Token
    {
    }
}
