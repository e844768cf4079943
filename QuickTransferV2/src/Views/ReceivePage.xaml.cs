/*
 * Shows one stored message (its text, time, sender name and image) and handles the actions around
 * it. OnNavigatedTo reads PhoneNumber and MessageId from the query string, loads the message
 * through GlobalConfigInstance.SendMsgViewModel, reports and marks it as read when SendOrReceive
 * is false, and decodes the image into imgImage. Touch gestures pan, pinch-zoom and rotate the
 * image through a shared transform, and two flags coordinate them with tap and scroll handling.
 * The camera and photo-chooser handlers store a picked image under a content-hash name in
 * /SendImage/ before moving on to SendImagePage, and the other buttons save, share, delete or
 * resend the current message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Shapes;
using Microsoft.Phone.Tasks;
using Microsoft.Phone.Controls;
using System.Windows.Resources;
using System.IO;
using Microsoft.Xna.Framework.Media;
using System.Security.Cryptography;
using System.IO.IsolatedStorage;
using ExifLib;
using System.Windows.Media.Effects;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using QuickTransferLibV2.Misc;
using QuickTransferLibV2.Procedure;
using QuickTransferLibV2.Database;
using QuickTransferLibV2.Protocol;
using QuickTransferLibV2.Configs;
using LanguagePackage;

namespace QuickTransferV2
{
    public partial class ReceivePage : PhoneApplicationPage
    {
        /// <summary>
        /// Rotation and scale captured when a pinch starts; OnPinchDelta and OnPinchCompleted apply
        /// the gesture's totals relative to these.
        /// </summary>
        private double initialAngle;
        private double initialScale;
        /// <summary>
        /// When true, a tap reaching LayoutRoot_Tap toggles the info panel. Handlers that run
        /// earlier for the same tap (the panel tap, hold, pinch start) clear it, and LayoutRoot_Tap
        /// sets it back to true.
        /// </summary>
        private bool m_bNeedHideControl = true;
        /// <summary>
        /// True while the message text is being scrolled, so every image gesture handler returns at
        /// once instead of moving the picture.
        /// </summary>
        private bool m_bNeedSkipGesture = false;
        private string m_PhoneNumber = string.Empty;
        /// <summary>
        /// Pixel size of the decoded image; its width sets the upper zoom limit in
        /// OnPinchCompleted.
        /// </summary>
        private Size m_ImageSrcSize = new Size();
        private QuickTransferLibV2.Database.MessageContent m_CurrentMessage = null;
        /// <summary>
        /// Shared counter instance, bound as the data context of txtCount so its value shows on
        /// this page.
        /// </summary>
        private NewMessageCount m_NewMsgCount = NewMessageCount.m_NewMsgCount;

        public ReceivePage()
        {
            InitializeComponent();

            this.txtCount.DataContext = this.m_NewMsgCount;
        }

        /// <summary>
        /// Toggles the info panel: a collapsed panel plays the fade-in storyboard and is shown at
        /// once, a visible one plays the fade-out storyboard.
        /// </summary>
        private void LayoutRoot_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            if (m_bNeedHideControl)
            {
                if (gridShareInfo.Visibility == Visibility.Collapsed)
                {
                    this.gridStoryboardIn.Begin();
                    this.gridShareInfo.Visibility = Visibility.Visible;
                }
                else
                {
                    this.gridStoryboardOut.Begin();
                    // The panel collapses a second later; the wait runs off the UI thread so the
                    // fade-out can play.
                    new System.Threading.Thread(() =>
                    {
                        System.Threading.Thread.Sleep(1000);
                        this.Dispatcher.BeginInvoke(() => this.gridShareInfo.Visibility = Visibility.Collapsed);
                    }).Start();
                }
            }

            // Re-armed after every tap, so a suppression applies to only the one tap.
            m_bNeedHideControl = true;
        }

        private void gridShareInfo_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            m_bNeedHideControl = false;
        }

        private void imgImage_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            
        }
        
        /// <summary>
        /// Everything below depends on the query string. Without MessageId, only the phone number
        /// and the new-message count are updated.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            GC.Collect();

            // Stays true while this page is shown; OnNavigatedFrom clears it unless the next page
            // is also a ReceivePage.
            HelperUIElement.IsOnReceivePage = true;

            if (NavigationContext.QueryString.ContainsKey("PhoneNumber"))
            {
                m_PhoneNumber = this.NavigationContext.QueryString["PhoneNumber"];
                // The label shows the contact name looked up from the number rather than the raw
                // number.
                txtPhoneNumber.Text = HelperContacts.GetUserNameByPhone(this.NavigationContext.QueryString["PhoneNumber"], false);
            }

            if (NavigationContext.QueryString.ContainsKey("MessageId"))
            {
                // A MessageId that is not a number makes Convert.ToInt32 throw a FormatException.
                int iMessageId = System.Convert.ToInt32(this.NavigationContext.QueryString["MessageId"]);

                // If the view model is null, m_CurrentMessage keeps its old value, which is null
                // on a freshly created page, and the message is not shown.
                if (GlobalConfigInstance.SendMsgViewModel != null)
                {
                    m_CurrentMessage = GlobalConfigInstance.SendMsgViewModel.GetMessageContentById(iMessageId);
                }

                if (m_CurrentMessage != null)
                {
                    // For a message whose SendOrReceive is false, a read report carrying its
                    // SendIndex, ImageId and the page's phone number goes out at once. Otherwise
                    // the reply check box is hidden.
                    if (m_CurrentMessage.SendOrReceive == false)
                    {
                        MsgReaded_Request request = new MsgReaded_Request(new ReceiveInfo[] 
                        { 
                            new ReceiveInfo(m_CurrentMessage.SendIndex, m_CurrentMessage.ImageId, m_PhoneNumber)
                        });

                        LongLinkProcedure.ResportImageReaded(request);
                    }
                    else
                    {
                        this.chkReMessage.Visibility = Visibility.Collapsed;
                    }

                    // The short date has its slashes replaced by dashes and is followed by a space
                    // and the long time.
                    this.txtTime.Text = m_CurrentMessage.SendTime.ToShortDateString().Replace("/", "-") + " " + m_CurrentMessage.SendTime.ToLongTimeString();
                    this.labMessage.Text = m_CurrentMessage.TextMessage;

                    if (this.m_CurrentMessage.ImagePath.IsVaildImagePath())
                    {            
                        // The file is opened read-only with shared read, and the bitmap is decoded
                        // inside the using block while the stream is still open.
                        using (var rs = GlobalConfigInstance.m_IsolatedStorage.OpenFile(this.m_CurrentMessage.ImagePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            BitmapImage src = new BitmapImage();
                            src.SetSource(rs);

                            // Recorded before the image is shown so pinch zoom can cap the scale
                            // against the real width.
                            this.m_ImageSrcSize.Width = src.PixelWidth;
                            this.m_ImageSrcSize.Height = src.PixelHeight;

                            this.imgImage.Source = src;
                        }

                        // The stored status becomes read only after the image has loaded. A
                        // message without a valid image path is not marked here.
                        if (this.m_CurrentMessage.SendOrReceive == false)
                        {
                            GlobalConfigInstance.SendMsgViewModel.SetMesssageStatus(m_CurrentMessage.AutoId, MessageStatus.eMessageStatusReaded);
                        }
                    }
                    else
                    {
                        // Without a valid image path, the page goes straight on to the
                        // conversation view for the message's own phone number.
                        this.NavigationService.Navigate(new Uri("/Views/MessagePage.xaml?PhoneNumber=" + this.m_CurrentMessage.PhoneNumber, UriKind.Relative));
                    }
                }
            }

            // Refreshes the shared unread count on every visit, bound to txtCount.
            NewMessageCount.m_NewMsgCount.GetNewMsgCount();
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            // e.Content is the page being navigated to, so moving from one ReceivePage to another
            // keeps the flag set.
            if(e.Content as ReceivePage != null)
                HelperUIElement.IsOnReceivePage = true;
            else
                HelperUIElement.IsOnReceivePage = false;
        }

        /// <summary>
        /// A hold resets the image to identity (no offset, scale 1, no rotation) and stops the same
        /// touch from toggling the info panel.
        /// </summary>
        private void OnHold(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            if (m_bNeedSkipGesture)
                return;

            this.m_bNeedHideControl = false;

            transform.TranslateX = transform.TranslateY = 0;
            transform.ScaleX = transform.ScaleY = 1;
            transform.Rotation = 0;
        }

        private void OnDragDelta(object sender, DragDeltaGestureEventArgs e)
        {
            if (m_bNeedSkipGesture)
                return;

            // The pivot is re-centred on each drag so later scaling and rotation turn about the
            // middle of the image.
            transform.CenterX = this.imgImage.ActualWidth / 2;
            transform.CenterY = this.imgImage.ActualHeight / 2;

            // Drag changes add up across events, unlike the pinch values, which are totals since
            // the pinch began.
            transform.TranslateX += e.HorizontalChange;
            transform.TranslateY += e.VerticalChange;
        }

        private void OnPinchStarted(object sender, PinchStartedGestureEventArgs e)
        {
            if (m_bNeedSkipGesture)
                return;

            // Suppresses the panel toggle for this touch and records the starting values the
            // deltas are measured from.
            this.m_bNeedHideControl = false;
            initialAngle = transform.Rotation;
            initialScale = transform.ScaleX;
        }

        private void OnPinchDelta(object sender, PinchGestureEventArgs e)
        {
            if (m_bNeedSkipGesture)
                return;

            // Angle and scale come from the starting values plus the gesture totals, so repeated
            // events do not compound.
            transform.Rotation = initialAngle + e.TotalAngleDelta;
            transform.ScaleX = transform.ScaleY = initialScale * e.DistanceRatio;

            transform.CenterX = this.imgImage.ActualWidth / 2;
            transform.CenterY = this.imgImage.ActualHeight / 2;
        }

        private void OnPinchCompleted(object sender, PinchGestureEventArgs e)
        {
            if (m_bNeedSkipGesture)
                return;

            // The final scale is clamped between 1 and image width / 480. For a 1440-pixel-wide
            // image the maximum is 3, so a pinch to 4.2 ends at 3 and one to 0.6 ends at 1. The
            // upper bound is applied last, so a 240-pixel image ends at 0.5.
            double s = initialScale * e.DistanceRatio;

            if (s < 1D)
                s = 1D;

            if (s > m_ImageSrcSize.Width / 480)
                s = m_ImageSrcSize.Width / 480;

            transform.ScaleX = transform.ScaleY = s;

            // Offsets are cleared after every pinch, so the zoomed image settles back at the
            // centre.
            transform.TranslateX = transform.TranslateY = 0;

            transform.CenterX = this.imgImage.ActualWidth / 2;
            transform.CenterY = this.imgImage.ActualHeight / 2;
        }

        private void butCamara_Click(object sender, RoutedEventArgs e)
        {
            // The button stays disabled until camera_Completed runs, so the capture task cannot be
            // launched twice.
            this.butCamara.IsEnabled = false;
            CameraCaptureTask cct = new CameraCaptureTask();
            cct.Completed += new EventHandler<PhotoResult>(camera_Completed);
            cct.Show();
        }

        /// <summary>
        /// Turns a captured photo into a file under /SendImage/ and opens SendImagePage with its
        /// path and this page's phone number. The reply check box is cleared whatever the result.
        /// </summary>
        void camera_Completed(object sender, PhotoResult e)
        {
            this.chkReMessage.IsChecked = false;
            if (e.TaskResult == TaskResult.OK)
            {
                byte[] fileContents = new byte[e.ChosenPhoto.Length];
                e.ChosenPhoto.Read(fileContents, 0, Convert.ToInt32(e.ChosenPhoto.Length));
                // Reading for the hash leaves the stream at its end, so it is rewound before the
                // EXIF reader uses it.
                e.ChosenPhoto.Seek(0,SeekOrigin.Begin);

                SHA1 sha1 = new SHA1Managed();
                byte[] output = sha1.ComputeHash(fileContents);

                // The name is the SHA-1 hex of the photo bytes plus the original file's extension,
                // so the same photo reuses an existing file and skips conversion.
                string filePath = @"/SendImage/" + BitConverter.ToString(output).Replace("-", "") + System.IO.Path.GetExtension(e.OriginalFileName);

                if (!GlobalConfigInstance.m_IsolatedStorage.FileExists(filePath))
                {
                    using (IsolatedStorageFileStream rs = GlobalConfigInstance.m_IsolatedStorage.CreateFile(filePath))
                    {
                        var jpegInfo = ExifLib.ExifReader.ReadJpeg(e.ChosenPhoto, e.OriginalFileName);
                        // The EXIF read consumes the stream, so it is rewound again before
                        // decoding.
                        e.ChosenPhoto.Seek(0, SeekOrigin.Begin);

                        BitmapImage src = new BitmapImage();
                        src.CreateOptions = BitmapCreateOptions.None;

                        try
                        {
                            src.SetSource(e.ChosenPhoto);
                        }
                        catch
                        {
                            // On a decode failure the still-empty file is closed and deleted;
                            // otherwise a later capture of the same photo would find it and skip
                            // conversion. The button is re-enabled before the early return.
                            MessageBox.Show(Language.CLUB_MSG_LOAD_IMAGE_FAILED);
                            rs.Close();
                            GlobalConfigInstance.m_IsolatedStorage.DeleteFile(filePath);
                            this.butCamara.IsEnabled = true;
                            return;
                        }
                        WriteableBitmap writeableBitmap = null;

                        // Images over 786,432 pixels go through GetZoomWritableImage(768, false);
                        // smaller ones are copied unchanged.
                        if (src.PixelWidth * src.PixelHeight > 768 * 1024)
                        {
                            writeableBitmap = src.GetZoomWritableImage(768, false);
                        }
                        else
                        {
                            writeableBitmap = new WriteableBitmap(src);
                        }

                        // The pixels are turned to match the EXIF orientation: BottomRight by 180
                        // degrees, RightTop by 90 and LeftBottom by 270. Any other value leaves
                        // the bitmap as decoded.
                        switch (jpegInfo.Orientation)
                        {
                            case ExifOrientation.BottomRight:
                                writeableBitmap = writeableBitmap.GetRotatedWriteableBitmap(HelperImage.ROTATE_ANGLE.ROTATE_180_DEGREE);
                                break;
                            case ExifOrientation.RightTop:
                                writeableBitmap = writeableBitmap.GetRotatedWriteableBitmap(HelperImage.ROTATE_ANGLE.ROTATE_90_DEGREE);
                                break;
                            case ExifOrientation.LeftBottom:
                                writeableBitmap = writeableBitmap.GetRotatedWriteableBitmap(HelperImage.ROTATE_ANGLE.ROTATE_270_DEGREE);
                                break;
                        }

                        writeableBitmap.SaveJpeg(rs, writeableBitmap.PixelWidth, writeableBitmap.PixelHeight, 0, 85);
                    }
                }

                // The navigation is queued on the dispatcher, not run inside the task's Completed
                // handler.
                this.Dispatcher.BeginInvoke(() => 
                {
                    this.NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?ImagePath=" + filePath + "&PhoneNumber=" + this.m_PhoneNumber, UriKind.Relative));
                });
            }

            // Also reached when the user cancels the capture, so the button never stays disabled
            // except during a capture.
            this.butCamara.IsEnabled = true;
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // The hardware back key always leads to the conversation for this phone number, and
            // cancelling the event stops the normal back navigation.
            NavigationService.Navigate(new Uri("/Views/MessagePage.xaml?PhoneNumber=" + this.m_PhoneNumber, UriKind.Relative));
            e.Cancel = true;
        }

        private void butPhotos_Click(object sender, RoutedEventArgs e)
        {
            // Disabled until photoChooserTask_Completed runs, so the chooser cannot be opened
            // twice.
            this.butPhotos.IsEnabled = false;
            PhotoChooserTask photoChooserTask = new PhotoChooserTask();
            photoChooserTask.Completed += new EventHandler<PhotoResult>(photoChooserTask_Completed);
            photoChooserTask.Show();
        }

        /// <summary>
        /// Same storage path as the camera, but without the EXIF rotation.
        /// </summary>
        void photoChooserTask_Completed(object sender, PhotoResult e)
        {
            this.chkReMessage.IsChecked = false;
            if (e.TaskResult == TaskResult.OK)
            {
                byte[] fileContents = new byte[e.ChosenPhoto.Length];
                e.ChosenPhoto.Read(fileContents, 0, Convert.ToInt32(e.ChosenPhoto.Length));
                e.ChosenPhoto.Seek(0, SeekOrigin.Begin);

                SHA1 sha1 = new SHA1Managed();
                byte[] output = sha1.ComputeHash(fileContents);

                string filePath = @"/SendImage/" + BitConverter.ToString(output).Replace("-", "") + System.IO.Path.GetExtension(e.OriginalFileName);

                if (!GlobalConfigInstance.m_IsolatedStorage.FileExists(filePath))
                {
                    using (IsolatedStorageFileStream rs = GlobalConfigInstance.m_IsolatedStorage.CreateFile(filePath))
                    {
                        BitmapImage src = new BitmapImage();
                        src.CreateOptions = BitmapCreateOptions.None;

                        try
                        {
                            src.SetSource(e.ChosenPhoto);
                        }
                        catch
                        {
                            MessageBox.Show(Language.CLUB_MSG_LOAD_IMAGE_FAILED);
                            
                            // Same cleanup as the camera path: the empty file is closed and
                            // deleted so a later pick of the same picture is converted again.
                            rs.Close();
                            GlobalConfigInstance.m_IsolatedStorage.DeleteFile(filePath);                            
                            this.butPhotos.IsEnabled = true;
                            return;
                        }

                        WriteableBitmap writeableBitmap = null;

                        if (src.PixelWidth * src.PixelHeight > 768 * 1024)
                        {
                            writeableBitmap = src.GetZoomWritableImage(768, false);
                        }
                        else
                        {
                            writeableBitmap = new WriteableBitmap(src);
                        }

                        writeableBitmap.SaveJpeg(rs, writeableBitmap.PixelWidth, writeableBitmap.PixelHeight, 0, 85);
                    }
                }

                this.Dispatcher.BeginInvoke(() => 
                {
                    this.NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?ImagePath=" + filePath + "&PhoneNumber=" + this.m_PhoneNumber, UriKind.Relative));
                });
            }

            // Runs on cancel as well as after a successful pick.
            this.butPhotos.IsEnabled = true;
        }
       

        /// <summary>
        /// Picking a face sticker also clears the reply check box, as a new photo does.
        /// </summary>
        private void butFaces_Click(object sender, RoutedEventArgs e)
        {
            this.chkReMessage.IsChecked = false;
            this.NavigationService.Navigate(new Uri("/Views/FacesPage.xaml?PhoneNumber=" + this.m_PhoneNumber, UriKind.Relative));
        }

        /// <summary>
        /// Copies the stored image into the device media library, using the isolated-storage path
        /// as the picture name. The button is then hidden so the same view cannot save it again.
        /// </summary>
        private void butSave_Click(object sender, RoutedEventArgs e)
        {
            if (this.m_CurrentMessage.ImagePath.IsVaildImagePath())
            {
                using (var rs = GlobalConfigInstance.m_IsolatedStorage.OpenFile(m_CurrentMessage.ImagePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    MediaLibrary mediaLibrary = new MediaLibrary();
                    mediaLibrary.SavePicture(m_CurrentMessage.ImagePath, rs);
                    rs.Close();

                    butSave.Visibility = Visibility.Collapsed;
                }
            }
        }        

        private void butShare_Click(object sender, RoutedEventArgs e)
        {
            if (this.m_CurrentMessage.ImagePath.IsVaildImagePath())
            {
                // The message text is escaped with Uri.EscapeDataString so spaces, ampersands and
                // other reserved characters do not split the query string.
                Uri uri = new Uri("/Views/WeiboSharingPage.xaml?imgPath=" + m_CurrentMessage.ImagePath + "&message=" + Uri.EscapeDataString(m_CurrentMessage.TextMessage), UriKind.Relative);
                this.NavigationService.Navigate(uri);
            }
        }

        private void butDelete_Click(object sender, RoutedEventArgs e)
        {
            // Deletion happens only after the user confirms. It removes the message from the
            // message store and drops its list item, matched by AutoId.
            if (MessageBox.Show(Language.INFO_TIP_MSG_DELETEMSG, Language.MSGBOX_WND_MSGINFO, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                GlobalConfigInstance.SendMsgViewModel.DeleteMessage(m_CurrentMessage.AutoId, this.m_PhoneNumber);
                GlobalConfigInstance.MsgItemViewModel.RemoveMessageItem(new QuickTransferLibV2.Database.MessageItemContent() { MessageId = this.m_CurrentMessage.AutoId });

                // Goes back when there is history; otherwise it opens the conversation for this
                // number.
                if (this.NavigationService.CanGoBack)
                    this.NavigationService.GoBack();
                else
                    this.NavigationService.Navigate(new Uri("/Views/MessagePage.xaml?PhoneNumber=" + this.m_PhoneNumber, UriKind.Relative)); 
            }
        }

        /// <summary>
        /// Resends the full image when its path is valid, falling back to the thumbnail. No
        /// PhoneNumber is passed, unlike the camera and photo paths.
        /// </summary>
        private void butResend_Click(object sender, RoutedEventArgs e)
        {
            if (this.m_CurrentMessage != null)
            {
                if (this.m_CurrentMessage.ImagePath.IsVaildImagePath())
                {
                    this.NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?ImagePath=" + m_CurrentMessage.ImagePath, UriKind.Relative));
                }
                else if (this.m_CurrentMessage.ThumbPath.IsVaildImagePath())
                {
                    this.NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?ImagePath=" + m_CurrentMessage.ThumbPath, UriKind.Relative)); 
                }
            }
        }

        /// <summary>
        /// Opens the newest unread message in another ReceivePage. Because the target is a
        /// ReceivePage, OnNavigatedFrom keeps IsOnReceivePage set.
        /// </summary>
        private void butNewMessage_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            QuickTransferLibV2.Database.MessageContent newestUnReadedMsg = GlobalConfigInstance.SendMsgViewModel.GetNewestUnReadedMsg();

            if (newestUnReadedMsg != null)
            {
                this.NavigationService.Navigate(new Uri("/Views/ReceivePage.xaml?MessageId=" + newestUnReadedMsg.AutoId + "&PhoneNumber=" + newestUnReadedMsg.PhoneNumber, UriKind.Relative));
            }
        }

        private void scrollTxtMessage_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            // Set for the duration of the text scroll so the image gesture handlers ignore these
            // touches.
            m_bNeedSkipGesture = true;
        }

        private void scrollTxtMessage_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // Image gestures work again once scrolling ends.
            m_bNeedSkipGesture = false;
        }
    }
}
