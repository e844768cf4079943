// Stands in for the Tencent Weibo SDK's Callback<T>: the result of a sign-in or an upload.
using System;

namespace TencentWeiboSDK
{
    public class Callback<T>
    {
        #region Properties
        public bool Succeed { get; set; }
        public T Data { get; set; }
        public Exception InnerException { get; set; }
        #endregion
    }
}
