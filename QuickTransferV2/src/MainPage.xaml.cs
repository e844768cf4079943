/*
 * Drives the app's start page. On first arrival it shows a splash popup while a background worker
 * starts network monitoring, runs app initialisation and tries a server logon, then shows the
 * application bar. A storyboard cycles through images from m_ImageCollection: each time it
 * completes, the next image is loaded and the storyboard restarts, and horizontal drags step back
 * or forward. Tapping or holding the slideshow, or taking or choosing a photo, stores a JPEG in
 * isolated storage and opens SendImagePage with its path, but only for a logged-on user. Query
 * keys on arrival select logon, logout or abort handling instead of initialisation.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using System.Windows.Threading;
using MapControlDemo.ViewControl;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using QuickTransferLibV2.DataSend;
using QuickTransferLibV2.FileManagement;
using QuickTransferLibV2.Internet;
using Media = System.Windows.Media.Imaging;
using Coding4Fun.Phone.Controls;
using ExifLib;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Executor;
using QuickTransferLibV2.Misc;
using QuickTransferLibV2.Logs;
using QuickTransferLibV2.Procedure;
using System.Windows.Input;
using Microsoft.Phone.Tasks;
using QuickTransferLibV2.DataGather;
using QuickTransferLibV2.View;
using Action = System.Action;

namespace QuickTransferV2
{
    public partial class MainPage : PhoneApplicationPage
    {

        #region 键值信息
        /// <summary>
        /// Static, so the splash-and-init path in OnNavigatedTo runs once per process even if a new
        /// MainPage instance is created; only the worker's completion handler sets it.
        /// </summary>
        private static bool m_bInited = false;
        /// <summary>
        /// Set while OnTap or OnHold writes the current image to storage; OnHold returns early
        /// while it is true.
        /// </summary>
        private static bool m_IsProcessTap = false;
        /// <summary>
        /// Source of the slideshow images; the constructor also makes it the data context of the
        /// image canvas.
        /// </summary>
        public ShowImageCollection m_ImageCollection = new ShowImageCollection();

        #region AppBar信息
        private ApplicationBarMenuItem m_AppBarSetting = new ApplicationBarMenuItem();
        #endregion
        #endregion


        /// <summary>
        /// 构造函数
        /// </summary>
        public MainPage()
        {
            //初始化组件
            InitializeComponent();
            //构建ApplicationBar
            BuildApplicationBar();

            cavImage.DataContext = m_ImageCollection;
        }

        /// <summary>
        /// 初始化处理处理逻辑
        /// </summary>
        private void ProcessAppInit()
        {
            //开始监控网络状态
            Dispatcher.BeginInvoke(() =>
            {
                //启动全局网络监控
                NetStatusChangesMonitor.StartNetStatusMonitor();
            });
            //应用程序初始化
            InitProcedure.AppInitilition();
            //检查当前使用者是否已经登录
            if (GlobalConfigInstance.LogonUserInfo.CurrentUserInfo == null)
            {
                //执行登录到服务器
                if (LogonProcedure.LogonToServer())
                {
                    //启动LongLink连接服务
                    LongLinkProcedure.StartLongLinkServerce();
                    // ProcessAppInit runs inside a BackgroundWorker's DoWork, so panel changes are
                    // queued to the UI thread rather than set directly. After a logon and
                    // long-link start, the logon buttons are hidden and the tip message is shown.
                    Dispatcher.BeginInvoke(() =>
                                               {
                                                   //设置登录按钮面板状态
                                                   gridButtonPanel.Visibility =
                                                       Visibility.Collapsed;
                                                   gridTipMessage.Visibility =
                                                       Visibility.Visible;
                                               });
                }
                else
                {
                    // Logon failed, so the logon button panel is shown and the tip message is
                    // hidden.
                    Dispatcher.BeginInvoke(() =>
                                               {
                                                   //设置登录按钮面板状态
                                                   gridButtonPanel.Visibility =
                                                       Visibility.Visible;
                                                   gridTipMessage.Visibility =
                                                       Visibility.Collapsed;
                                               });
                }
            }
            else
            {
                // A current user already exists, so no logon is tried and only the button panel is
                // shown; the tip message's visibility is left unchanged.
                Dispatcher.BeginInvoke(() =>
                {
                    //设置登录按钮面板状态
                    gridButtonPanel.Visibility = Visibility.Visible;
                });
            }
        }

        #region 事件处理
        /// <summary>
        /// 图像切换动画完成事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void trexStoryboard_Completed(object sender,EventArgs e)
        {
            // Each storyboard run ends here and the next image going forward is fetched, which
            // makes the slideshow loop; a rightward drag uses the same GetNextShowImage(true)
            // call.
            var image = m_ImageCollection.GetNextShowImage(true);
            //图像取值发生错误，忽略
            if (image == null)
            {
                // Without an image the storyboard is not restarted, so the slideshow stops until a
                // drag or a later navigation starts it.
                return;
            }

            //根据需求改变图像状态
            // A swipe restarts the storyboard with its image, so that image has had its full
            // cycle by now and the one just fetched is shown, keeping the shown image and the
            // collection's index together.
            imgShowImage.Source = image;

            trexStoryboard.Begin();
        }

        /// <summary>
        /// 界面脱出处理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            // Stops the looping storyboard while the page is not shown; OnNavigatedTo starts it
            // again when images exist.
            trexStoryboard.Stop();
        }

        /// <summary>
        /// 界面进入处理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            //执行垃圾收集，释放内存空间
            GC.Collect();

            // The query string picks the arrival path: ExitLogon shows the logon buttons, Abort
            // does nothing, Logon finishes a fresh logon, and any other arrival runs first-time
            // initialisation. The slideshow and logon-status checks below run in every case.
            if(NavigationContext.QueryString.ContainsKey("ExitLogon"))
            {
                gridButtonPanel.Visibility = Visibility.Visible;
            }
            else if (NavigationContext.QueryString.ContainsKey("Abort"))
            {
                //中止返回时不执行初始化
            }
            else if ((NavigationContext.QueryString.ContainsKey("Logon")))
            {
                //执行弹出清除
                while (NavigationService.BackStack.Any())
                    NavigationService.RemoveBackEntry();

                // CurrentUserInfo is used here without a null check, so a Logon arrival needs a
                // current user already set. The back stack was emptied just before, so Back from
                // this page does not return to the pages that led here.
                GlobalConfigInstance.SendMsgViewModel.LoadSendMsgContent(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.UserName);
                LongLinkProcedure.StartLongLinkServerce();
                // The navigation to FirstGuidPage is queued through the dispatcher so that it
                // starts after the current navigation has finished.
                if (NavigationContext.QueryString.ContainsKey("FirstGuid"))
                    Dispatcher.BeginInvoke(() => NavigationService.Navigate(new Uri("/FirstGuidPage.xaml", UriKind.Relative)));
            }
            else
            {
                //异步初始化
                if (!(m_bInited))
                {
                    // Hidden during initialisation so no menu action runs before ProcessAppInit
                    // finishes; RunWorkerCompleted shows it again.
                    ApplicationBar.IsVisible = false;
                    var backgroundWorker = new BackgroundWorker();
                    // The splash popup opens at once and covers the page until the worker
                    // completes.
                    Popup splashPopup = new Popup
                    {
                        IsOpen = true,
                        Child = new SplashScreen(),
                    };
                    backgroundWorker.DoWork += (s, args) =>
                                                   {
                                                       // Runs on a thread-pool thread, which is why
                                                       // ProcessAppInit queues its UI changes.
                                                       ProcessAppInit();
                                                   };
                    backgroundWorker.RunWorkerCompleted+= (s, args) =>
                                                              {
                                                                  splashPopup.IsOpen = false;
                                                                  // Marked done even when the logon inside failed, so
                                                                  // later arrivals without a query key skip
                                                                  // initialisation.
                                                                  m_bInited = true;
                                                                  Dispatcher.BeginInvoke
                                                                      (
                                                                      () =>
                                                                      {
                                                                          ApplicationBar.IsVisible = true; 
                                                                      });
                                                              };
                    backgroundWorker.RunWorkerAsync();
                }
            }


            //判断当前登录使用者显示图像
            if (m_ImageCollection.GetImageCounts() > 0)
            {
                // Starts the slideshow only when the collection has images; otherwise
                // tileImageShow is not made visible here.
                var image = m_ImageCollection.GetNextShowImage(true);
                //图像取值发生错误，忽略
                if (image == null)
                {
                    // This return also skips the logon-status check below, so the button panel
                    // keeps its current visibility.
                    return;
                }

                this.imgShowImage.Source = image;
                tileImageShow.Visibility = Visibility.Visible;
                trexStoryboard.Begin();
            }
            //当前登录状态
            if(GlobalConfigInstance.LogonUserInfo!=null &&GlobalConfigInstance.LogonUserInfo.CurrentUserInfo!=null&& GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.LogonStatus)
            {
                // A logged-on user does not need the logon buttons, whichever branch above ran.
                gridButtonPanel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// For a logged-on user, a tap pauses the slideshow, writes the current image to isolated
        /// storage through CreateIsolatedImage and opens SendImagePage with that path as ImagePath.
        /// </summary>
        private void OnTap(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            try
            {
                //还没有创建使用者，忽略
                if (GlobalConfigInstance.LogonUserInfo.CurrentUserInfo == null)
                {
                    return;
                }
                //当前使用者还没有处于登录状态，忽略
                if (!(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.LogonStatus))
                {
                    return;
                }

                //进入发送图像页面
                m_IsProcessTap = true;
                trexStoryboard.Pause();
                string tempFilePath = m_ImageCollection.CreateIsolatedImage();
                m_IsProcessTap = false;
                NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?ImagePath=" + tempFilePath, UriKind.Relative));

            }
            catch (Exception ee)
            {
                Logger.LoggerToFile(LOGGER_LEVEL.eLOGGER_LEVEL_ERROR, ee.Message);
                // The slideshow goes on and a later tap or hold is taken again.
                m_IsProcessTap = false;
                trexStoryboard.Begin();
            }
        }

        private void OnHold(object sender, Microsoft.Phone.Controls.GestureEventArgs e)
        {
            // Returns while m_IsProcessTap is set by OnTap or by an earlier hold.
            if (m_IsProcessTap)
            {
                return;
            }

            //还没有创建使用者，忽略
            if (GlobalConfigInstance.LogonUserInfo.CurrentUserInfo == null)
            {
                return;
            }
            //当前使用者还没有处于登录状态，忽略
            if (!(GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.LogonStatus))
            {
                return;
            }
            // From here the steps match OnTap: pause, store the current image, clear the flag and
            // open SendImagePage with its path.
            m_IsProcessTap = true;

            //进入发送图像页面
            trexStoryboard.Pause();
            string tempFilePath = m_ImageCollection.CreateIsolatedImage();
            m_IsProcessTap = false;
            NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?ImagePath=" + tempFilePath, UriKind.Relative));
        }

        private void OnDragCompleted(object sender,DragCompletedGestureEventArgs e)
        {
           // Only horizontal drags change the image; vertical ones are just logged below.
           if(e.Direction == Orientation.Horizontal)
           {
                // Stopping first resets the storyboard, so the new image gets a full cycle once
                // Begin runs.
                trexStoryboard.Stop();
                BitmapImage image;
                // A rightward drag (positive HorizontalChange, e.g. +120) steps forward with true;
                // a leftward or zero change, e.g. -80 or 0, steps back with false.
                if (e.HorizontalChange > 0)
                {
                    image = m_ImageCollection.GetNextShowImage(true);
                }
                else
                {
                    image = m_ImageCollection.GetNextShowImage(false);
                }
                if (image == null)
                {
                    // A null image leaves the storyboard stopped, which ends the slideshow until
                    // the next successful drag or arrival.
                    return;
                }
                this.imgShowImage.Source = image;
                trexStoryboard.Begin();
           }

            Logger.LoggerToConsol("OnDragCompleted");
        }
        #endregion

        #region AppBarMenu
        private void BuildApplicationBar()
        {
            // Called from the constructor, so the bar exists before OnNavigatedTo hides or shows
            // it; it holds one menu item, the settings entry, and no icon buttons.
            ApplicationBar = new ApplicationBar();
            //应用背景信息
            ApplicationBar.BackgroundColor = Color.FromArgb(255, 20, 20, 20);
            ApplicationBar.ForegroundColor = Colors.White;

            //呈现为菜单模式
            ApplicationBar.Mode = ApplicationBarMode.Minimized;


            //创建AppBar菜单设置
            m_AppBarSetting.Text = LanguagePackage.Language.MAIN_WND_APPBAR_SETTING;
            ApplicationBar.MenuItems.Add(m_AppBarSetting);

            //添加菜单事件处理
            m_AppBarSetting.Click += appBarSetting_Click;
        }

        //系统设置
        private void appBarSetting_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/SettingPage.xaml", UriKind.Relative));
        }
        #endregion

        #region Button事件
        /// <summary>
        /// 后退键退出事件处理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            //执行弹出清除
            while (NavigationService.BackStack.Any())
                NavigationService.RemoveBackEntry();

            //执行关闭清除
            IsHitTestVisible = IsEnabled = false;
            // Back is not cancelled and the back stack was just emptied, so the app closes;
            // disabling hit testing, the page and each menu item stops further input while that
            // happens.
            if (ApplicationBar != null)
            {
                foreach (var item in ApplicationBar.MenuItems.OfType<ApplicationBarMenuItem>())
                {
                    item.IsEnabled = false;
                }
            }
        }

        private void tileShare_Click(object sender, RoutedEventArgs e)
        {
            // A Simplified Chinese locale opens ClubPage; any other language opens NoClubPage.
            if (VariableParam.m_LocationLanguage == LanguageLocation.ChineseSimplified)
            {
                NavigationService.Navigate(new Uri("/Views/ClubPage.xaml", UriKind.Relative));
            }
            else
            {
                NavigationService.Navigate(new Uri("/Views/NoClubPage.xaml", UriKind.Relative));
            }
        }
        #endregion

        private void butLogon_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/LogonPage.xaml", UriKind.Relative));
        }

        #region List control
        private void gridNoImage_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
        }
        #endregion


        private void tileCamara_Click(object sender, RoutedEventArgs e)
        {
            // Disabled until camera_Completed runs, so a second tap cannot open another capture
            // task; that handler enables it again on cancel, on a load failure and after queuing
            // navigation.
            tileCamara.IsEnabled = false;
            var cameraCaptureTask = new CameraCaptureTask();  
            cameraCaptureTask.Completed+= new EventHandler<PhotoResult>(camera_Completed);
            cameraCaptureTask.Show();  
        }

        private void camera_Completed(object sender, PhotoResult e)
        {
            // A cancelled or failed capture only re-enables the tile.
            if(e.TaskResult != TaskResult.OK)
            {
                tileCamara.IsEnabled = true;
                return;
            }
            
            //计算SHA1
            var imageBytes = new byte[e.ChosenPhoto.Length];
            // The whole photo is read into memory for the hash, then the stream is rewound so EXIF
            // reading and decoding start from its first byte.
            e.ChosenPhoto.Read(imageBytes, 0, Convert.ToInt32(e.ChosenPhoto.Length));
            e.ChosenPhoto.Seek(0, SeekOrigin.Begin);

            var sha1 = new SHA1Managed();
            var sha1Array = sha1.ComputeHash(imageBytes);

            // The name is the 40-digit hex SHA-1 with its dashes removed, plus the original
            // extension, e.g. "/SendImage/<40 hex digits>.jpg"; the same photo content always maps
            // to the same file, so it is written only once.
            var filePath = "/SendImage/" + BitConverter.ToString(sha1Array).Replace("-", "") + Path.GetExtension(e.OriginalFileName);
            // An existing file is reused without decoding the photo again, and navigation goes
            // ahead with its path.
            if (!GlobalConfigInstance.m_IsolatedStorage.FileExists(filePath))
            {
                using (var isolateFile = GlobalConfigInstance.m_IsolatedStorage.CreateFile(filePath))
                {

                    //读取图像旋转信息
                    var jpegInfo = ExifReader.ReadJpeg(e.ChosenPhoto, e.OriginalFileName);
                    // ReadJpeg advances the stream, so it is rewound again before SetSource
                    // decodes the photo.
                    e.ChosenPhoto.Seek(0, SeekOrigin.Begin);

                    var image = new Media.BitmapImage();
                    // BitmapCreateOptions.None decodes at once instead of delaying, so PixelWidth
                    // and PixelHeight are valid right after SetSource.
                    image.CreateOptions = Media.BitmapCreateOptions.None;
                    try
                    {
                        image.SetSource(e.ChosenPhoto);
                    }
                    catch
                    {
                        // The partly made file is closed and deleted; if it stayed, FileExists
                        // above would skip writing the next time the same photo is sent.
                        MessageBox.Show(LanguagePackage.Language.CLUB_MSG_LOAD_IMAGE_FAILED);
                        isolateFile.Close();
                        GlobalConfigInstance.m_IsolatedStorage.DeleteFile(filePath);
                        tileCamara.IsEnabled = true;
                        return;
                    }
                    Media.WriteableBitmap writeableBitmap=null;

                    // 786432 is 1024 × 768. A larger image, e.g. 3264 × 2448 = 7990272 pixels,
                    // goes through HelperImage.GetZoomWritableImage with 768 and false; a smaller
                    // one, e.g. 800 × 600 = 480000, is copied into a WriteableBitmap unchanged.
                    if (image.PixelWidth * image.PixelHeight > 786432)
                    {
                        writeableBitmap = HelperImage.GetZoomWritableImage(image, 768,false);
                    }
                    else
                    {
                        writeableBitmap = new Media.WriteableBitmap(image);
                    }

                    //根据EXIF方向值执行图像旋转
                    switch (jpegInfo.Orientation)
                    {
                        // RightTop gives 90, BottomRight 180 and LeftBottom 270 degrees through
                        // HelperImage.GetRotatedWriteableBitmap; any other EXIF orientation leaves
                        // the bitmap as decoded.
                        case ExifOrientation.RightTop:
                            writeableBitmap = HelperImage.GetRotatedWriteableBitmap(writeableBitmap,
                                                                                    HelperImage.ROTATE_ANGLE.
                                                                                        ROTATE_90_DEGREE);
                            break;
                        case ExifOrientation.BottomRight:
                            writeableBitmap = HelperImage.GetRotatedWriteableBitmap(writeableBitmap,
                                                                                    HelperImage.ROTATE_ANGLE.
                                                                                        ROTATE_180_DEGREE);
                            break;
                        case ExifOrientation.LeftBottom:
                            writeableBitmap = HelperImage.GetRotatedWriteableBitmap(writeableBitmap,
                                                                                    HelperImage.ROTATE_ANGLE.
                                                                                        ROTATE_270_DEGREE);
                            break;
                    }

                    // Saved as JPEG at quality 85, at its current size and with orientation 0,
                    // because any EXIF rotation has already been applied to the pixels.
                    Media.Extensions.SaveJpeg(writeableBitmap, isolateFile,
                       writeableBitmap.PixelWidth, writeableBitmap.PixelHeight, 0, 85);
                }
            }
            
            // Navigation is queued to the dispatcher so it runs after this task callback returns.
            // A user who is not logged on gets a prompt instead, but the photo is already stored
            // under its hash name.
            Dispatcher.BeginInvoke(() =>
                                       {
                                           if (GlobalConfigInstance.LogonUserInfo.CurrentUserInfo != null &&
                                               GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.LogonStatus)
                                           {
                                               NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?ImagePath=" + filePath,
                                                                      UriKind.Relative));
                                               return;
                                           }
                                           MessageBox.Show(LanguagePackage.Language.INFO_TIP_MSG_LOGONFIRST,
                                                           LanguagePackage.Language.MSGBOX_WND_MSGINFO,
                                                           MessageBoxButton.OK);
                                       });
            tileCamara.IsEnabled = true;
        }

        private void tilePhoto_Click(object sender, RoutedEventArgs e)
        {
            // Disabled until photoChooserTask_Completed enables it again, on cancel, on a load
            // failure or after queuing navigation.
            tilePhoto.IsEnabled = false;
            var photoChooserTask = new PhotoChooserTask();  
            photoChooserTask.Completed += new EventHandler<PhotoResult>(photoChooserTask_Completed);
            photoChooserTask.Show();  
        }

        private void photoChooserTask_Completed(object sender, PhotoResult e)
        {
            if (e.TaskResult != TaskResult.OK)
            {
                tilePhoto.IsEnabled = true;
                return;
            }

            //计算SHA1
            var imageBytes = new byte[e.ChosenPhoto.Length];
            e.ChosenPhoto.Read(imageBytes, 0, Convert.ToInt32(e.ChosenPhoto.Length));
            e.ChosenPhoto.Seek(0, SeekOrigin.Begin);

            var sha1 = new SHA1Managed();
            var sha1Array = sha1.ComputeHash(imageBytes);

            // Same hashing and storage as camera_Completed, but no EXIF is read, so the stored
            // JPEG keeps the orientation the decoder produces.
            var filePath = "/SendImage/" + BitConverter.ToString(sha1Array).Replace("-", "")+Path.GetExtension(e.OriginalFileName);
            if (!GlobalConfigInstance.m_IsolatedStorage.FileExists(filePath))
            {
                using (var isolateFile = GlobalConfigInstance.m_IsolatedStorage.CreateFile(filePath))
                {
                    var image = new Media.BitmapImage();
                    image.CreateOptions = Media.BitmapCreateOptions.None;

                    try
                    {
                        image.SetSource(e.ChosenPhoto);
                    }
                    catch
                    {

                        MessageBox.Show(LanguagePackage.Language.CLUB_MSG_LOAD_IMAGE_FAILED);
                        isolateFile.Close();
                        GlobalConfigInstance.m_IsolatedStorage.DeleteFile(filePath);
                        tilePhoto.IsEnabled = true;
                        return;
                    }

                    Media.WriteableBitmap writeableBitmap = null;

                    if (image.PixelWidth * image.PixelHeight > 786432)
                    {
                        writeableBitmap = HelperImage.GetZoomWritableImage(image, 768, false);
                    }
                    else
                    {
                        writeableBitmap = new Media.WriteableBitmap(image);
                    }


                    Media.Extensions.SaveJpeg(writeableBitmap, isolateFile,
                        writeableBitmap.PixelWidth, writeableBitmap.PixelHeight, 0, 85);
                }
            }

            Dispatcher.BeginInvoke(() =>
                                       {
                                           if (GlobalConfigInstance.LogonUserInfo.CurrentUserInfo != null &&
                                               GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.LogonStatus)
                                           {
                                               NavigationService.Navigate(new Uri("/Views/SendImagePage.xaml?ImagePath=" + filePath,
                                                                      UriKind.Relative));
                                               return;
                                           }
                                           MessageBox.Show(LanguagePackage.Language.INFO_TIP_MSG_LOGONFIRST,
                                                           LanguagePackage.Language.MSGBOX_WND_MSGINFO,
                                                           MessageBoxButton.OK);
                                       });
            // Enabled again right after navigation is queued, without waiting for it to happen.
            tilePhoto.IsEnabled = true;
        }

        private void tileRecoder_Click(object sender, RoutedEventArgs e)
        {
            //如果已经登录
            if (GlobalConfigInstance.LogonUserInfo.CurrentUserInfo != null &&
                GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.LogonStatus)
            {
                // Message history opens only for a logged-on user; anyone else gets a prompt and
                // stays on this page.
                NavigationService.Navigate(new Uri("/Views/MessageHistoryPage.xaml", UriKind.Relative));
            }
            else
            {
                MessageBox.Show(LanguagePackage.Language.INFO_TIP_MSG_LOGONVIEW,
                                LanguagePackage.Language.MSGBOX_WND_MSGINFO,
                                MessageBoxButton.OK);
            }
        }
    }
}
