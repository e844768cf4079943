/*
 * Lists face thumbnails fetched through the shared face view model and opens SendImagePage with
 * the face that is tapped. The constructor starts a face-list request. On success, its callback
 * subscribes a handler that adds each downloaded thumbnail to the page's collection and then asks
 * the view model to update its faces. A tap on a face without a valid image path starts a
 * full-image download and navigates when that face's download completes. An optional PhoneNumber
 * from the query string is passed on. The back key can flag a running request so its late response
 * is ignored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using QuickTransferLibV2.Configs;
using Coding4Fun.Phone.Controls;
using QuickTransferLibV2.Protocol;
using QuickTransferLibV2.Database;
using System.Windows.Threading;
using QuickTransferLibV2.Misc;
using System.Windows.Navigation;

namespace QuickTransferV2
{
    public partial class FacesPage : PhoneApplicationPage
    {
        /// <summary>
        /// Stays empty unless the query string supplies it, and is forwarded only when
        /// IsVaildString(m_PhoneNumber, 5) accepts it.
        /// </summary>
        private String m_PhoneNumber = String.Empty;
        /// <summary>
        /// Set by the back key while the request is busy, and read by proFaceListRespCallback to
        /// drop the response.
        /// </summary>
        private bool m_bCancelProtocol = false;
        /// <summary>
        /// Its item list is the ListBox source, so adding to it updates the visible thumbnails.
        /// </summary>
        private FaceThumbCollection m_faceThubmCollection = new FaceThumbCollection();
        private FaceListProtocol m_proFaceList;
        /// <summary>
        /// The handlers this page keeps on the shared view model, taken off when the page is left.
        /// </summary>
        private FaceContentViewModel.FaceThumbDownloadCompleted m_FaceThumbHandler;
        private FaceContentViewModel.FaceImageDownloadCompleted m_FaceImageHandler;
        
        public FacesPage()
        {
            InitializeComponent();
            
            lstMessage.ItemsSource = m_faceThubmCollection.AllFaceThumbItems;

            if (GlobalConfigInstance.FaceViewModel.FaceItems.Count >= -100)
            {
                progressOverlay.Visibility = System.Windows.Visibility.Visible;
                m_bCancelProtocol = false;

                // The request carries the CertigierID and the location language converted to an
                // int. Its response arrives in proFaceListRespCallback.
                m_proFaceList = new FaceListProtocol(VariableParam.m_CertigierID, Convert.ToInt32(VariableParam.m_LocationLanguage), proFaceListRespCallback);
                m_proFaceList.ProtocolRun();
            } 
        }

        private void AddNewFaceThumb(FaceContent item)
        {
            // Thumbnail completions are queued onto the UI thread before they touch the bound
            // collection.
            this.Dispatcher.BeginInvoke(() =>
            {
                m_faceThubmCollection.AddFaceThumbItem(item);
            });
        }

        private void proFaceListRespCallback(FaceList_Response respContent, Exception ex, String svrResponse)
        {
            // The overlay is hidden first, so it also goes away for a request that was cancelled.
            this.Dispatcher.BeginInvoke(() =>
            {
                progressOverlay.Visibility = System.Windows.Visibility.Collapsed;
            });

            if (m_bCancelProtocol)
            {
                return;
            }

            if (ex != null)
            {
                this.Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show(LanguagePackage.Language.WEIBOBING_MSG_NET_ERROR, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                });
                return;
            }

            if (respContent != null)
            {
                // Code 0 loads the faces. Code 1 shows the INFO_TIP_MSG_CERTIGIERERROR text. Any
                // other code, or a null response, falls through to the protocol-fault message.
                if (respContent._ResualtCode == 0)
                {
                    this.Dispatcher.BeginInvoke(() =>
                    {
                        // The handler is kept in a field, so leaving the page can detach it.
                        m_FaceThumbHandler = ((FaceContent faceContent) =>
                        {
                            AddNewFaceThumb(faceContent);
                        });
                        // Subscribed before UpdataFaces runs, so thumbnails that complete during
                        // that call still reach the handler.
                        GlobalConfigInstance.FaceViewModel.OnFaceThumbDownloadCompleted += m_FaceThumbHandler;

                        GlobalConfigInstance.FaceViewModel.UpdataFaces(respContent);
                    });
                    return;
                }
                else if (respContent._ResualtCode == 1)
                {
                    MessageBox.Show(LanguagePackage.Language.INFO_TIP_MSG_CERTIGIERERROR, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
                    return;
                }
            }

            MessageBox.Show(LanguagePackage.Language.ERR_TIPMSG_PROTOCOLFAULT, LanguagePackage.Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OK);
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // While the overlay is visible, the back key only hides it and stays on the page,
            // flagging the request as cancelled if it is still busy. Otherwise the default back
            // navigation runs.
            if (progressOverlay.Visibility == System.Windows.Visibility.Visible)
            {
                if (m_proFaceList != null && m_proFaceList.IsProtocolBusy())
                {
                    m_bCancelProtocol = true;
                }

                progressOverlay.Visibility = System.Windows.Visibility.Collapsed;

                e.Cancel = true;
            }
        }

        private void Image_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            FaceThumb itemInfo = (sender as FrameworkElement).DataContext as FaceThumb;

            if (itemInfo != null)
            {
                // A face whose image path is already valid opens at once. Otherwise the full image
                // is downloaded first.
                if (RegexFormat.IsVaildImagePath(itemInfo.ImagePath))
                {
                    // The phone number is appended to the query only when it passes the length-5
                    // check.
                    if (RegexFormat.IsVaildString(m_PhoneNumber, 5))
                    {
                        NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?ImagePath=" + itemInfo.ImagePath + "&PhoneNumber=" + m_PhoneNumber, UriKind.Relative));
                    }
                    else
                    {
                        NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?ImagePath=" + itemInfo.ImagePath, UriKind.Relative));
                    }
                }
                else
                {
                    // The overlay stays up until the matching download completion hides it.
                    progressOverlay.Visibility = System.Windows.Visibility.Visible;

                    this.Dispatcher.BeginInvoke(() =>
                    {
                        // A tap replaces the handler of an earlier tap, and the filter on ImagePath
                        // keeps a download for a different face from triggering navigation.
                        GlobalConfigInstance.FaceViewModel.OnFaceImageDownloadCompleted -= m_FaceImageHandler;
                        m_FaceImageHandler = new FaceContentViewModel.FaceImageDownloadCompleted((FaceContent faceContent) =>
                        {
                            if (faceContent.ImagePath != itemInfo.ImagePath)
                                return;

                            this.Dispatcher.BeginInvoke(() =>
                            {
                                progressOverlay.Visibility = System.Windows.Visibility.Collapsed;

                                // The same checks run again once the download has finished,
                                // falling back to the thumbnail path when the image path is still
                                // not valid.
                                if (RegexFormat.IsVaildImagePath(itemInfo.ImagePath))
                                {
                                    if (RegexFormat.IsVaildString(m_PhoneNumber, 5))
                                    {
                                        NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?ImagePath=" + itemInfo.ImagePath + "&PhoneNumber=" + m_PhoneNumber, UriKind.Relative));
                                    }
                                    else
                                    {
                                        NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?ImagePath=" + itemInfo.ImagePath, UriKind.Relative));
                                    }
                                }
                                else
                                {
                                    if (RegexFormat.IsVaildString(m_PhoneNumber, 5))
                                    {
                                        NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?ImagePath=" + itemInfo.ThumbPath + "&PhoneNumber=" + m_PhoneNumber, UriKind.Relative));
                                    }
                                    else
                                    {
                                        NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?ImagePath=" + itemInfo.ThumbPath, UriKind.Relative));
                                    }
                                }
                            });
                        });
                        GlobalConfigInstance.FaceViewModel.OnFaceImageDownloadCompleted += m_FaceImageHandler;

                        // The download is requested by the face's AutoId. The handler above reacts
                        // when it completes.
                        GlobalConfigInstance.FaceViewModel.DownloadFaceImage(itemInfo.AutoId);
                    });
                }
            } 
        }

        /// <summary>
        /// A PhoneNumber is read on each arrival. If it is absent, the value from an earlier
        /// arrival is kept.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            if (NavigationContext.QueryString.ContainsKey("PhoneNumber"))
            {
                m_PhoneNumber = NavigationContext.QueryString["PhoneNumber"];
            }
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);

            // Pending face downloads are cancelled when leaving, and the page's handlers are
            // detached, so completion handlers do not navigate from a page that is no longer shown.
            GlobalConfigInstance.FaceViewModel.CancelDownload(true);
            // If the list request never succeeded or no face was tapped, the handler field is
            // null, and removing a null delegate does nothing.
            GlobalConfigInstance.FaceViewModel.OnFaceThumbDownloadCompleted -= m_FaceThumbHandler;
            GlobalConfigInstance.FaceViewModel.OnFaceImageDownloadCompleted -= m_FaceImageHandler;
        }
    }
}
