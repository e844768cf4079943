// Stands in for the Sina Weibo SDK's SdkAuthError: the error code of a sign-in.
namespace WeiboSdk
{
    public class SdkAuthError
    {
        #region Fields
        public SdkErrCode errCode;
        #endregion
    }
}
