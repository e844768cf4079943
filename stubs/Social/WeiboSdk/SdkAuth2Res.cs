// Stands in for the Sina Weibo SDK's SdkAuth2Res: the token pair a sign-in gives.
namespace WeiboSdk
{
    public class SdkAuth2Res
    {
        #region Properties
        public string accesssToken { get; set; }
        public string refleshToken { get; set; }
        #endregion
    }
}
