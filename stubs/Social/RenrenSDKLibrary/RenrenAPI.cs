// Stands in for the Renren SDK's RenrenAPI: sign-in on the caller's page and photo upload (recorded, see PostRecorder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using Microsoft.Phone.Controls;
using RenrenSDK;
using RenrenSDKLibrary.Controls;
using RenRenSDKHelper;

namespace RenrenSDKLibrary
{
    public class RenrenAPI
    {
        #region Fields
        private RenrenSession m_Session;
        #endregion

        #region Methods
        public bool IsAccessTokenValid()
        {
            return m_Session != null;
        }

        public void LogOut()
        {
            m_Session = null;
        }

        /// <summary>
        /// Shows the sign-in as the page's content until Allow or Cancel puts the page back;
        /// Cancel or an empty account reports an error.
        /// </summary>
        public void Login(PhoneApplicationPage page, List<string> scopes, LoginCompletedHandler handler)
        {
            UIElement content = page.Content;
            BrowserControl browser = new BrowserControl();
            browser.m_Finished = account =>
            {
                page.Content = content;
                LoginCompletedEventArgs args = new LoginCompletedEventArgs();
                if (String.IsNullOrEmpty(account))
                {
                    args.Error = account == null ? new OperationCanceledException() : new ArgumentException("no account");
                }
                else
                {
                    m_Session = new RenrenSession(account);
                }
                handler(this, args);
            };
            page.Content = browser;
        }

        /// <summary>
        /// Answers later on the dispatcher, as a network call would; a missing photo fails.
        /// </summary>
        public void PublishPhoto(string filePath, UploadPhotoCompletedHandler handler, string caption, long albumId)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                UploadPhotoCompletedEventArgs args = new UploadPhotoCompletedEventArgs();
                if (!PostRecorder.Record(filePath, caption))
                {
                    args.Error = new FileNotFoundException("no photo", filePath);
                }
                handler(this, args);
            });
        }
        #endregion
    }
}
