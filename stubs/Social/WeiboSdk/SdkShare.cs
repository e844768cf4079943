// Stands in for the Sina Weibo SDK's SdkShare: opens the SDK's share page, which posts the picture and text.
using System;
using System.Windows;
using Microsoft.Phone.Controls;
using WeiboSdk.Infrastructure;
using WeiboSdk.PageViews;

namespace WeiboSdk
{
    public class SdkShare
    {
        #region Properties
        public string AccessToken { get; set; }
        public string PicturePath { get; set; }
        public string Message { get; set; }
        public EventHandler<SendCompletedEventArgs> Completed { get; set; }
        #endregion

        #region Methods
        public void Show()
        {
            ShareView.m_PendingShare = this;
            ((PhoneApplicationFrame)Application.Current.RootVisual).Navigate(new Uri("/WeiboSdk;component/PageViews/ShareView.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Posts (records) the picture and text; a missing picture fails the post.
        /// </summary>
        internal void Send()
        {
            bool sent = PostRecorder.Record(PicturePath, Message);
            if (Completed != null)
            {
                Completed(this, new SendCompletedEventArgs { IsSendSuccess = sent });
            }
        }
        #endregion
    }
}
