/*
 * Shows one club picture on a phone page. On navigation it reads a picture id from the query
 * string, asks the server for the picture's details and fills the labels. It then loads the image
 * from an isolated-storage file named after the image URL, or downloads it into that file first.
 * The image is fitted to a canvas whose size follows the orientation, and a scale-then-translate
 * transform pair is shared by the pinch, drag, double-tap and correction code to zoom and pan it
 * between 1x and 5x. A delayed single-tap timer toggles the info overlay, and logged-on users can
 * like, resend or share the picture; saving to the media library reads the cached file.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.Windows.Threading;
using System.Windows.Resources;
using System.IO.IsolatedStorage;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework.Media;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Protocol;
using QuickTransferLibV2.Logs;
using QuickTransferLibV2.Misc;
using QuickTransferLibV2.Transfer;
using Microsoft.Phone.Tasks;
using RenrenSDK;
using RenRenSDKHelper;
using Facebook;

namespace QuickTransferV2
{
    /// <summary>
    /// 按照protocol获取图片
    /// </summary>
    public partial class ClubImagePage : PhoneApplicationPage
    {
        /// <summary>
        /// Delays the overlay toggle by 300 ms after a tap; a double tap stops it first, so a
        /// double tap zooms without also toggling the overlay.
        /// </summary>
        DispatcherTimer tapTimer = new DispatcherTimer();
        /// <summary>
        /// Runs the position correction once, 100 ms after a drag or pinch ends.
        /// </summary>
        DispatcherTimer checkTimer = new DispatcherTimer();
        /// <summary>
        /// The overlay toggle runs only while this is true; every tap tick sets it back to true.
        /// </summary>
        private bool m_bNeedHideControl = true;
        /// <summary>
        /// ImageCheckPostion clamps the zoom to between these factors after each gesture.
        /// </summary>
        private const double m_maxScale = 5.0;
        private const double m_minScale = 1.0;
        private TransformGroup transformGroup;
        private TranslateTransform translation;
        private ScaleTransform scale;
        /// <summary>
        /// Pixel size of the decoded bitmap, set by ShowClubImage; the double tap uses the width to
        /// reach 1:1 pixel zoom.
        /// </summary>
        private int m_picOriWidth = 0;
        private int m_picOriHeight = 0;

        /// <summary>
        /// Taken from the PictureId query value; sent in each server request and passed on in the
        /// resend navigation.
        /// </summary>
        private long m_PictureId = 0;
        /// <summary>
        /// Stays null until the detail request succeeds, which keeps OnNavigatedTo from requesting
        /// the details again on the same page instance.
        /// </summary>
        private ClubGetPicDetail_Response m_info = null;

        // 图片
        private string m_ImageIsoPath = string.Empty;

        public ClubImagePage()
        {
            InitializeComponent();
            // The image stays collapsed until ShowClubImage has sized it.
            imgImage.Visibility = Visibility.Collapsed;

            //点击事件处理
            tapTimer.Interval = TimeSpan.FromMilliseconds(300);
            tapTimer.Tick += new EventHandler(TapTimerCallback);
            checkTimer.Interval = TimeSpan.FromMilliseconds(100);
            checkTimer.Tick += new EventHandler(CheckTimerCallback);

            //缩放和拖动
            transformGroup = new TransformGroup();
            translation = new TranslateTransform();
            scale = new ScaleTransform();
            // The scale is added before the translation, so scaling happens about the image origin
            // and the translation then places the scaled image in canvas units, which the centring
            // formulas in this class assume.
            transformGroup.Children.Add(scale);
            transformGroup.Children.Add(translation);
            imgImage.RenderTransform = transformGroup;

            // ori
            if (Orientation == PageOrientation.Portrait || Orientation == PageOrientation.PortraitDown || Orientation == PageOrientation.PortraitUp)
            {
                // Canvas size for portrait and landscape; ShowClubImage fits the image into it,
                // and every centring and clamping step measures against it.
                MainCanvas.Width = 480;
                MainCanvas.Height = 800;
            }
            else
            {
                MainCanvas.Width = 800;
                MainCanvas.Height = 480;
            }
        }

        /// <summary>
        /// A single tap lands here only if no double tap stopped the timer within 300 ms; the tick
        /// stops the timer so it fires once.
        /// </summary>
        private void TapTimerCallback(object sender, EventArgs e)
        {
            tapTimer.Stop();
            if (m_bNeedHideControl)
            {
                if (gridShareInfo.Visibility == Visibility.Collapsed)
                {
                    // Visibility is set right after the fade-in starts; the fade-out branch below
                    // delays the collapse instead.
                    gridStoryboardIn.Begin();
                    gridShareInfo.Visibility = Visibility.Visible;
                }
                else
                {
                    gridStoryboardOut.Begin();
                    // The Collapsed state is set 0.3 s after the fade-out is started, rather than at
                    // once, so the overlay is not removed before its fade; the wait runs off the UI
                    // thread so the fade can play.
                    new System.Threading.Thread(() =>
                    {
                        System.Threading.Thread.Sleep(300);
                        Dispatcher.BeginInvoke(() => gridShareInfo.Visibility = Visibility.Collapsed);
                    }).Start();
                }
            }
            m_bNeedHideControl = true;
        }
        private void CheckTimerCallback(object sender, EventArgs e)
        {
            checkTimer.Stop();
            ImageCheckPostion();
        }

        /// <summary>
        /// 显示隐藏详情
        /// </summary>
        private void LayoutRoot_Tap(object sender, GestureEventArgs e)
        {
            // Only starts the delay; TapTimerCallback does the toggle unless imgImage_DoubleTap
            // stops the timer first.
            tapTimer.Start();
        }
        /// <summary>
        /// 显示隐藏详情
        /// </summary>
        private void imgImage_Tap(object sender, GestureEventArgs e)
        {
            tapTimer.Start();
        }

        /// <summary>
        /// 设置已赞计数
        /// </summary>
        private void butEnjoy_Click(object sender, RoutedEventArgs e)
        {
            // Liking needs a logged-on user; a null user or a false logon status stops here with a
            // message.
            if (GlobalConfigInstance.LogonUserInfo.CurrentUserInfo == null || !GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.LogonStatus)
            {
                MessageBox.Show(LanguagePackage.Language.CLUB_MSG_LOGINFIRST);
                return;
            }

            // The button stays disabled while the request runs, so repeated taps send no second
            // request; only a failure enables it again.
            butEnjoy.IsEnabled = false;
            // The request carries VariableParam.m_CertigierID, the picture id and the value 1; the
            // answer comes back in proSetPicEnjoyRespCallback.
            ClubSetPicCountProtocol setPicEnjoyProto = new ClubSetPicCountProtocol(VariableParam.m_CertigierID, m_PictureId, 1, proSetPicEnjoyRespCallback);
            setPicEnjoyProto.ProtocolRun();
        }
        private void proSetPicEnjoyRespCallback(ClubSetPicCount_Response respContent, Exception ex, string svrResponse)
        {
            // Success needs no exception, a response, result code 0 and the message "ok"; then the
            // already-liked button replaces the like button and the like count is raised by one
            // locally, without fetching the details again.
            if (ex == null && respContent != null && respContent._ResualtCode == 0 && respContent._message == "ok")
            {
                butEnjoy.Visibility = Visibility.Collapsed;
                butHadEnjoy.Visibility = Visibility.Visible;
                m_info._likeCount += 1;
                labCountEnjoy.Text = string.Format(LanguagePackage.Language.CLUBIMG_WND_ENJOY, m_info._likeCount);
            }
            else
            {
                MessageBox.Show(LanguagePackage.Language.CLUBIMG_MSG_SET_ENJOY_FAILED);
                butEnjoy.IsEnabled = true;
            }
        }

        /// <summary>
        /// 再次传送
        /// </summary>
        private void proSetPicCountRespCallback(ClubSetPicCount_Response respContent, Exception ex, string svrResponse)
        {
            if (ex == null && respContent != null && respContent._ResualtCode == 0 && respContent._message == "ok")
            {
            }
        }
        private void butResend_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalConfigInstance.LogonUserInfo.CurrentUserInfo == null || !GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.LogonStatus)
            {
                MessageBox.Show(LanguagePackage.Language.CLUB_MSG_LOGINFIRST);
                return;
            }

            //递增再次传送的数目
            ClubSetPicCountProtocol setPicResendProto = new ClubSetPicCountProtocol(VariableParam.m_CertigierID, m_PictureId, 3, proSetPicCountRespCallback);
            // The count request is sent with the value 3 and not awaited; navigation to the send
            // page follows at once, whatever the result.
            setPicResendProto.ProtocolRun();

            // The send page gets the cached image path and the picture id as query values; the
            // path is empty while no image has been loaded.
            Uri uri = new Uri("/Views/SendImagePage.xaml?ImagePath=" + m_ImageIsoPath + "&PID=" + m_PictureId, UriKind.Relative);
            this.NavigationService.Navigate(uri);
        }

        /// <summary>
        /// 保存图片到手机媒体库
        /// </summary>
        private void butSave_Click(object sender, RoutedEventArgs e)
        {
            // Saves the cached file under its own file name; any exception while opening or saving
            // shows the failure message instead.
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                try
                {
                    string fname = System.IO.Path.GetFileName(m_ImageIsoPath);
                    using (IsolatedStorageFileStream fileStream = storage.OpenFile(m_ImageIsoPath, FileMode.Open))
                    {
                        using (MediaLibrary library = new MediaLibrary())
                        {
                            library.SavePicture(fname, fileStream);
                        }
                        MessageBox.Show(LanguagePackage.Language.CLUBIMG_MSG_SAVE_SUCCESS);
                    }
                }
                catch
                {
                    MessageBox.Show(LanguagePackage.Language.CLUBIMG_MSG_SAVE_FAILED);
                }
            }
        }

        /// <summary>
        /// 分享
        /// </summary>
        private void butShare_Click(object sender, RoutedEventArgs e)
        {
            if (GlobalConfigInstance.LogonUserInfo.CurrentUserInfo == null || !GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.LogonStatus)
            {
                MessageBox.Show(LanguagePackage.Language.CLUB_MSG_LOGINFIRST);
                return;
            }

            // The message is the text already decoded from Base64 in the detail callback, escaped
            // so it stays one query value.
            Uri uri = new Uri("/Views/WeiboSharingPage.xaml?imgPath=" + m_ImageIsoPath +"&message="+ Uri.EscapeDataString(m_info._pictureContent), UriKind.Relative);
            this.NavigationService.Navigate(uri);
        }

        /// <summary>
        /// 缩放和拖动图片
        /// </summary>
        private void imgImage_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            // Drag deltas are multiplied by the current scale before being added to the
            // translation.
            translation.X += e.DeltaManipulation.Translation.X * scale.ScaleX;
            translation.Y += e.DeltaManipulation.Translation.Y * scale.ScaleY;
            // A zero X factor is skipped, since multiplying by it would collapse the image;
            // otherwise both axes use the X factor so the aspect ratio is kept, and the image is
            // recentred, e.g. a 480x266 image at scale 2 on a 480x800 canvas gets translation
            // (-240, 134).
            if (e.DeltaManipulation.Scale.X != 0)
            {
                scale.ScaleX *= e.DeltaManipulation.Scale.X;
                scale.ScaleY *= e.DeltaManipulation.Scale.X;
                translation.X = (MainCanvas.Width - imgImage.Width * scale.ScaleX) / 2;
                translation.Y = (MainCanvas.Height - imgImage.Height * scale.ScaleY) / 2;
            }
        }
        /// <summary>
        /// 拖动和缩放完成
        /// </summary>
        private void imgImage_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // Limits and edge checks wait for the checkTimer tick instead of running during the
            // gesture.
            checkTimer.Start();
        }

        /// <summary>
        /// 双击放大缩小
        /// </summary>
        private void imgImage_DoubleTap(object sender, GestureEventArgs e)
        {
            // Stops the pending single-tap toggle, so a double tap does not also show or hide the
            // overlay.
            tapTimer.Stop();
            // Any zoom other than 1 returns to the fitted view; at 1 the image zooms to one bitmap
            // pixel per display unit, e.g. a 1000-pixel-wide bitmap shown 480 wide gets scale
            // 1000/480 ≈ 2.08 and translation X (480 - 1000)/2 = -260.
            if (scale.ScaleX != 1)
            {
                ImageResize();
            }
            else
            {
                scale.ScaleX = m_picOriWidth / imgImage.Width; // 1:1
                scale.ScaleY = scale.ScaleX;
                translation.X = (MainCanvas.Width - imgImage.Width * scale.ScaleX) / 2;
                translation.Y = (MainCanvas.Height - imgImage.Height * scale.ScaleY) / 2;
            }
            // The check then caps the 1:1 zoom at 5 and clamps or centres the translation.
            ImageCheckPostion();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            //尝试手动释放资源
            GC.Collect();

            progressOverlay.Visibility = Visibility.Collapsed;
            // Without a PictureId value nothing is loaded; details are requested only for a
            // positive id while none are held yet, and the progress overlay stays up until the
            // detail callback hides it.
            if (NavigationContext.QueryString.ContainsKey("PictureId"))
            {
                m_PictureId = Convert.ToInt32(NavigationContext.QueryString["PictureId"]);
                if (m_PictureId > 0 && m_info == null)
                {
                    progressOverlay.Visibility = Visibility.Visible;

                    //获取图片信息
                    ClubGetPicDetailProtocol getClubPicDetailPro = new ClubGetPicDetailProtocol(VariableParam.m_CertigierID, m_PictureId, Convert.ToInt32(VariableParam.m_LocationLanguage), proGetClubPicDetailRespCallback);
                    getClubPicDetailPro.ProtocolRun();
                }
            }
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
        }

        /// <summary>
        /// Back is cancelled and replaced by an explicit GoBack, with the progress overlay shown
        /// while the page leaves.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            progressOverlay.Visibility = Visibility.Visible;
            base.NavigationService.GoBack();
            e.Cancel = true;
        }

        /// <summary>
        /// 获取图片详细信息
        /// </summary>
        private void proGetClubPicDetailRespCallback(ClubGetPicDetail_Response respContent, Exception ex, string svrResponse)
        {
            progressOverlay.Visibility = Visibility.Collapsed;
            if (ex == null && respContent != null && respContent._ResualtCode == 0 && respContent._message == "ok")
            {
                //设置显示信息
                m_info = respContent;
                // Fills the count, id and phone-number labels from the response through the
                // localized format strings.
                labCountView.Text = string.Format(LanguagePackage.Language.CLUBIMG_WND_VIEW, m_info._scanCount);
                labCountEnjoy.Text = string.Format(LanguagePackage.Language.CLUBIMG_WND_ENJOY, m_info._likeCount);
                labCountResend.Text = string.Format(LanguagePackage.Language.CLUBIMG_WND_RESEND, m_info._tranCount);
                labImageId.Text = string.Format(LanguagePackage.Language.CLUBIMG_WND_ID, m_info._clubId);
                labFromNumber.Text = string.Format(LanguagePackage.Language.CLUBIMG_WND_FROM_NUMBER, m_info._phoneNumber);
                // The message arrives as Base64-encoded UTF-8; the decoded text replaces the
                // field, so sharing later uses plain text. A null or empty message leaves the
                // label blank.
                if(false == string.IsNullOrEmpty(m_info._pictureContent))
                {
                    byte[] bytes = Convert.FromBase64String(m_info._pictureContent);
                    m_info._pictureContent = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                    labMessage.Text = m_info._pictureContent;
                }
                else
                {
                    labMessage.Text = "";
                }

                // A value of 1 in _hasLike shows the already-liked button; any other value shows
                // the like button.
                if (m_info._hasLike == 1)
                {
                    butEnjoy.Visibility = Visibility.Collapsed;
                    butHadEnjoy.Visibility = Visibility.Visible;
                }
                else
                {
                    butEnjoy.Visibility = Visibility.Visible;
                    butHadEnjoy.Visibility = Visibility.Collapsed;
                }

                // 获取图片信息和下载图片至存储
                string fname = HelperFile.GetShareImagePath(m_info._imageURL, bFullPath:false);
                // Because the cache name comes from the image URL, a picture downloaded before is
                // read from storage and not fetched again; a cached file that fails to decode
                // shows an error and leaves the page.
                if (GlobalConfigInstance.m_IsolatedStorage.FileExists(fname))
                {
                    //read from local file
                    if (!ShowClubImage(fname))
                    {
                        MessageBox.Show(LanguagePackage.Language.CLUB_MSG_LOAD_IMAGE_FAILED);
                        if (this.NavigationService.CanGoBack)
                        {
                            this.NavigationService.GoBack();
                        }
                    }
                }
                else
                {
                    //download and read
                    progressOverlay.Visibility = Visibility.Visible;

                    Uri uri = new Uri(m_info._imageURL);
                    HttpWebRequest request = HttpWebRequest.Create(uri) as HttpWebRequest;
                    // The download continues in DownloadFileCallback with the request as its
                    // state; the progress overlay stays up until that callback ends.
                    request.BeginGetResponse(DownloadFileCallback, request);
                }

                // The info overlay is shown at once, while the image may still be downloading.
                gridShareInfo.Visibility = Visibility.Visible;
            }
            else
            {
                // Any failed outcome test ends with the network error message and a return to the
                // previous page when one exists.
                Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show(LanguagePackage.Language.CLUB_MSG_NET_ERROR);
                    if (this.NavigationService.CanGoBack)
                    {
                        this.NavigationService.GoBack();
                    }
                });
            }
        }

        /// <summary>
        /// 直接从本地文件加载图片
        /// </summary>
        private bool ShowClubImage(string fileName)
        {
            // Decodes the file into a bitmap and returns false if decoding throws; on success it
            // records the pixel size, fits the image to the canvas, resets the zoom and keeps the
            // path for saving, resending, sharing and orientation changes.
            using (IsolatedStorageFileStream stream = GlobalConfigInstance.m_IsolatedStorage.OpenFile(fileName, FileMode.Open))
            {
                BitmapImage bi = new BitmapImage();
                try
                {
                    bi.SetSource(stream);
                }
                catch
                {
                    Logger.LoggerToFile(LOGGER_LEVEL.eLOGGER_LEVEL_ERROR, "load image failed");
                    return false;
                }

                // 显示原始图片大小
                m_picOriWidth = bi.PixelWidth;
                m_picOriHeight = bi.PixelHeight;

                // 显示分辨率
                int showWidth = (int)MainCanvas.Width;
                int showHeight = (int)(bi.PixelHeight * MainCanvas.Width / bi.PixelWidth);
                if (showHeight > MainCanvas.Height)
                {
                    showWidth = (int)(showWidth * MainCanvas.Height / showHeight);
                    showHeight = (int)MainCanvas.Height;
                }
                imgImage.Width = showWidth;
                imgImage.Height = showHeight;

                imgImage.Source = bi;
                imgImage.Visibility = Visibility.Visible;

                // ImageResize centres using the new width and height, so it must come after they
                // are set.
                ImageResize();

                m_ImageIsoPath = fileName;
            }
            return true;
        }

        /// <summary>
        /// 下载图片并显示
        /// </summary>
        private void DownloadFileCallback(IAsyncResult result)
        {
            // Runs as the BeginGetResponse callback, off the UI thread, so all UI work goes
            // through the dispatcher; it streams the body into the cache file and then shows it,
            // and on any failure it logs, deletes the partial file and leaves the page.
            HttpWebResponse response = null;
            IsolatedStorageFileStream fstream = null;
            string fname = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)result.AsyncState;
                response = request.EndGetResponse(result) as HttpWebResponse;

                Stream stream = response.GetResponseStream();
                BinaryReader reader = new BinaryReader(stream);


                // The same name the detail callback checks for, so a later visit finds this file.
                fname = HelperFile.GetShareImagePath(m_info._imageURL, bFullPath: false);

                IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication();
                // FileMode.Create replaces any earlier file of that name.
                fstream = storage.OpenFile(fname, FileMode.Create, FileAccess.Write);

                // The loop reads up to 1024 bytes at a time and ends when a read returns 0 or a
                // known (non-negative) ContentLength is reached; with ContentLength 2500 and full
                // reads the totals go 1024, 2048, 2500 and it stops with no further read.
                long writtenLen = 0;
                byte[] data = new byte[1024];
                int readLen = 0;
                do
                {
                    readLen = reader.Read(data, 0, data.Length);
                    if (readLen > 0)
                    {
                        try
                        {
                            fstream.Write(data, 0, readLen);
                            writtenLen += readLen;
                        }
                        catch (Exception ex)
                        {
                            Logger.LoggerToFile(LOGGER_LEVEL.eLOGGER_LEVEL_ERROR, ex.Message);

                            // A partly written file is deleted, because its existence alone is
                            // taken as a complete cached image; the failure is then reported below.
                            fstream.Close();
                            if (storage.FileExists(fname))
                            {
                                storage.DeleteFile(fname);
                            }
                            throw;
                        }
                    }
                } while (readLen > 0 && (response.ContentLength < 0 || writtenLen < response.ContentLength));
                // The file is flushed and closed before the UI thread opens it for reading.
                fstream.Flush();
                fstream.Close();

                //read from local file
                base.Dispatcher.BeginInvoke(() =>
                {
                    // An exception from ShowClubImage, such as a failure to open the file, is
                    // treated like a false result.
                    bool loaded = false;
                    try
                    {
                        loaded = ShowClubImage(fname);
                    }
                    catch
                    {
                    }
                    // A picture that cannot be read or decoded shows the failure.
                    if (!loaded)
                    {
                        MessageBox.Show(LanguagePackage.Language.CLUB_MSG_LOAD_IMAGE_FAILED);
                        if (this.NavigationService.CanGoBack)
                        {
                            this.NavigationService.GoBack();
                        }
                    }
                });
            }
            catch
            {
                Logger.LoggerToFile(LOGGER_LEVEL.eLOGGER_LEVEL_ERROR, "download image failed");
                // A partly written file is closed and deleted, as on a failed write above.
                if (fstream != null)
                {
                    fstream.Close();
                    if (GlobalConfigInstance.m_IsolatedStorage.FileExists(fname))
                    {
                        GlobalConfigInstance.m_IsolatedStorage.DeleteFile(fname);
                    }
                }
                // The error message and navigation run on the UI thread.
                Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show(LanguagePackage.Language.CLUB_MSG_DOWNLOAD_IMAGE_FAILED);
                    if (this.NavigationService.CanGoBack)
                    {
                        this.NavigationService.GoBack();
                    }
                });
            }
            finally
            {
                // The response and its stream are closed however the download ends.
                if (response != null)
                {
                    response.Close();
                }
            }
            // Runs after either the success or the failure path, since the catch does not rethrow,
            // so the progress overlay is hidden once the download ends.
            base.Dispatcher.BeginInvoke(() => { progressOverlay.Visibility = Visibility.Collapsed; });
        }

        /// <summary>
        /// 缩小图片显示
        /// </summary>
        private void ImageResize()
        {
            // Returns to scale 1 with the fitted image centred; e.g. a 266x800 image on a 480x800
            // canvas gets translation (107, 0).
            scale.ScaleX = m_minScale;
            scale.ScaleY = scale.ScaleX;
            translation.X = (MainCanvas.Width - imgImage.Width) / 2;
            translation.Y = (MainCanvas.Height - imgImage.Height) / 2;
        }
        /// <summary>
        /// 图片移动矫正
        /// </summary>
        private bool ImageCheckPostion()
        {
            // Returns true only when the scaled image is both wider and taller than the canvas and
            // its translation already lay inside the allowed range on both axes.
            bool bResultX = false;
            bool bResultY = false;

            // if has zoomed, zoom back
            if (scale.ScaleX < 1.0)
            {
                scale.ScaleX = 1.0;
                scale.ScaleY = 1.0;
            }
            // if too big or small, zoom back
            if (scale.ScaleX > m_maxScale)
            {
                scale.ScaleX = m_maxScale;
                scale.ScaleY = m_maxScale;
                translation.X = (MainCanvas.Width - imgImage.Width * scale.ScaleX) / 2;
                translation.Y = (MainCanvas.Height - imgImage.Height * scale.ScaleY) / 2;
            }

            // if x move, move back
            if (imgImage.Width * scale.ScaleX > MainCanvas.Width)
            {
                if (translation.X < -(imgImage.Width * scale.ScaleX - MainCanvas.Width))
                {
                    translation.X = -(imgImage.Width * scale.ScaleX - MainCanvas.Width);
                }
                else if (translation.X > 0)
                {
                    translation.X = 0;
                }
                else
                {
                    bResultX = true;
                }
            }
            else
            {
                translation.X = (MainCanvas.Width - imgImage.Width * scale.ScaleX) / 2;
            }

            // if y move, move back
            if (imgImage.Height * scale.ScaleY > MainCanvas.Height)
            {
                if (translation.Y < -(imgImage.Height * scale.ScaleY - MainCanvas.Height))
                {
                    translation.Y = -(imgImage.Height * scale.ScaleY - MainCanvas.Height);
                }
                else if (translation.Y > 0)
                {
                    translation.Y = 0;
                }
                else
                {
                    bResultY = true;
                }
            }
            else
            {
                translation.Y = (MainCanvas.Height - imgImage.Height * scale.ScaleY) / 2;
            }

            return bResultX ? bResultY : false;
        }

        private void PhoneApplicationPage_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            // Sets the canvas size and the message box height for the new orientation, then
            // reloads the cached image, which refits it to the new canvas and resets the zoom;
            // nothing is reloaded while no image has been shown.
            if (e.Orientation == PageOrientation.Portrait || e.Orientation == PageOrientation.PortraitDown || e.Orientation == PageOrientation.PortraitUp)
            {
                MainCanvas.Width = 480;
                MainCanvas.Height = 800;
                gridMessage.MaxHeight = 150;
            }
            else
            {
                MainCanvas.Width = 800;
                MainCanvas.Height = 480;
                gridMessage.MaxHeight = 100;
            }

            if (false == string.IsNullOrEmpty(m_ImageIsoPath))
            {
                if (GlobalConfigInstance.m_IsolatedStorage.FileExists(m_ImageIsoPath))
                {
                    ShowClubImage(m_ImageIsoPath);
                }
            }
        }
    }
}
