// Stands in for the Tencent Weibo SDK's Token: an OAuth key and secret.
namespace TencentWeiboSDK.Model
{
    public class Token
    {
        #region Properties
        public string TokenKey { get; set; }
        public string TokenSecret { get; set; }
        #endregion
    }
}
