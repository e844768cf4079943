// Stands in for the Tencent Weibo SDK's OAuthConfigruation (sic): the token the services post with.
using TencentWeiboSDK.Model;

namespace TencentWeiboSDK
{
    public static class OAuthConfigruation
    {
        #region Properties
        public static AccessToken AccessToken { get; set; }
        #endregion

        #region Methods
        public static void ClearAccessToken()
        {
            AccessToken = null;
        }
        #endregion
    }
}
