// Stands in for the Tencent Weibo SDK's ServiceArgument: a status text and its picture.
namespace TencentWeiboSDK.Services.Util
{
    public class ServiceArgument
    {
        #region Properties
        public string Content { get; set; }
        public UploadPic Pic { get; set; }
        #endregion
    }
}
