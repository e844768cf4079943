// Stands in for the Tencent Weibo SDK's TService: posts a status with a picture (recorded, see PostRecorder).
using System;
using System.Windows;
using TencentWeiboSDK.Behaviors;
using TencentWeiboSDK.Services.Util;

namespace TencentWeiboSDK.Services
{
    public class TService
    {
        #region Methods
        /// <summary>
        /// Answers later on the dispatcher, as a network call would; no token or no picture fails.
        /// </summary>
        public void AddPic(ServiceArgument arg, Action<Callback<object>> callback)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                Callback<object> result = new Callback<object>();
                byte[] picture = arg.Pic == null ? null : arg.Pic.ToJpeg();
                if (OAuthConfigruation.AccessToken == null || picture == null)
                {
                    result.InnerException = new InvalidOperationException(picture == null ? "no picture" : "not signed in");
                }
                else
                {
                    PostRecorder.Record(picture, arg.Content);
                    result.Succeed = true;
                }
                callback(result);
            });
        }
        #endregion
    }
}
