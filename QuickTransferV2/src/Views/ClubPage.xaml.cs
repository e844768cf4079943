/*
 * Runs a phone page that shows clubs as swipeable sections, each with an optional banner and a
 * three-column wall of photos fetched from a server. It also lets a logged-in user pick or take a
 * photo and send it to the club on screen. On first arrival the club list is requested; the first
 * club is added at once and the rest follow one per timer tick. Showing a section, switching
 * between newest and hottest, or scrolling near the bottom sends a detail request, and its
 * callback fills the club's banner and download queue. DownloadImageFromList then drains that
 * queue one missing photo at a time, chaining through DownloadFileCallback, with photos cached in
 * isolated storage under paths that HelperFile.GetShareImagePath builds from their URLs. Most
 * lookups go through pivotClub.SelectedIndex, so async results carry the PivotId they were asked
 * for and are checked against the section still shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Security.Cryptography;
using System.Windows.Navigation;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;

using QuickTransferLibV2.Logs;
using QuickTransferLibV2.Misc;
using QuickTransferLibV2.Configs;
using QuickTransferLibV2.Protocol;

using LanguagePackage;

namespace QuickTransferV2
{
    public partial class ClubPage : PhoneApplicationPage
    {
        /// <summary>
        /// List box heights given to ClubContent.listboxHeight when a club's banner is hidden or
        /// shown; the detail callback and both banner failure paths switch between these two
        /// values.
        /// </summary>
        private const int listboxHeightNoAdv = 520;
        private const int listboxHeightAdv = 400;
        /// <summary>
        /// Set only when the scroll handler sends a load-more request, and cleared at the end of
        /// the detail response callback whether that reply succeeded or not.
        /// </summary>
        private bool m_IsNetworkRequesting = false;
        /// <summary>
        /// View model bound to the pivot; its ClubPivotItem list holds one ClubContent per club and
        /// is indexed by pivotClub.SelectedIndex everywhere in this page, so the list and the
        /// pivot's sections must stay in the same order.
        /// </summary>
        public ClubItemViewModel m_ClubItemViewMode = new ClubItemViewModel();
        /// <summary>
        /// Clubs received from the intro request but not yet added to the pivot; the intro callback
        /// fills it, and both that callback and the timer take clubs from its front.
        /// </summary>
        private ObservableCollection<ClubIntroInfo> m_ClubInfo = new ObservableCollection<ClubIntroInfo>();
        /// <summary>
        /// Paces the adding of every club after the first; the intro callback starts it and its own
        /// tick stops it once the pending list is empty.
        /// </summary>
        private DispatcherTimer pivotTimer = new DispatcherTimer();

        // 搜索按钮
        private ApplicationBarIconButton m_AppBarSearch = new ApplicationBarIconButton(new Uri("/icons/appbar.feature.search.rest.png", UriKind.Relative));

        // 构造函数
        public ClubPage()
        {
            InitializeComponent();

            // build application bar
            BuildApplicationBar();

            // init view model
            this.pivotClub.DataContext = m_ClubItemViewMode;

            // timer init
            pivotTimer.Interval = TimeSpan.FromMilliseconds(100);
            // The tick handler is attached once here; only the intro response callback starts the
            // timer.
            pivotTimer.Tick += new EventHandler(PivotTimerCallback);
        }

        // 搭建ApplicationBar
        private void BuildApplicationBar()
        {
            // A new bar replaces any the page had, and the search button is its only button; a tap
            // opens the club search page.
            ApplicationBar = new ApplicationBar();

            // Half-transparent dark bar with white icons and text.
            this.ApplicationBar.Opacity = 0.5;
            this.ApplicationBar.BackgroundColor = Color.FromArgb(255, 20, 20, 20);
            this.ApplicationBar.ForegroundColor = Colors.White;

            m_AppBarSearch.Text = Language.APPBAR_BUT_SEARCH;
            ApplicationBar.Buttons.Add(m_AppBarSearch);

            // set click event handler
            m_AppBarSearch.Click += new EventHandler(appBarSearch_Click);
        }

        // 搜索按钮回调函数
        private void appBarSearch_Click(object sender, System.EventArgs e)
        {
            this.NavigationService.Navigate(new Uri("/Views/ClubSearchPage.xaml", UriKind.Relative));
        }

        // 立即加入按钮点击
        private void butJoinNow_Click(object sender, RoutedEventArgs e)
        {
            // The sender is the join toggle in the current section's template; its IsChecked after
            // the click decides whether the photo buttons show. imgAdvImage_Tap also calls this
            // with null event args after checking the toggle itself.
            System.Windows.Controls.Primitives.ToggleButton elem = sender as System.Windows.Controls.Primitives.ToggleButton;

            // 未登录
            if (GlobalConfigInstance.LogonUserInfo.CurrentUserInfo == null || GlobalConfigInstance.LogonUserInfo.CurrentUserInfo.LogonStatus == false)
            {
                // Undoes the toggle so the button does not stay checked for a user who is not
                // logged in.
                elem.IsChecked = false;
                // The photo buttons are left as they were and nothing else happens until the user
                // logs in.
                MessageBox.Show(Language.CLUB_MSG_LOGINFIRST);
                return;
            }

            // 点击按钮后再次点击,隐藏拍照和打开相册按钮
            if (elem.IsChecked == true)
            {
                // Checked state shows the gallery and camera buttons, placed at a top offset that
                // depends on whether the current club shows a banner.
                this.butPhotos.Visibility = System.Windows.Visibility.Visible;
                this.butCamara.Visibility = System.Windows.Visibility.Visible;

                // 取得当前显示的Club
                ClubContent clubContent = this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex];

                // 如果当前Club没有广告,则显示拍照和打开相册按钮的Top距离为不带广告资源的值
                if (clubContent.AdvImageVisibility == System.Windows.Visibility.Collapsed)
                {
                    // Top offsets 185 and 305 differ by 120, the same as the gap between the two
                    // list heights, 520 and 400, so the buttons follow the banner.
                    this.butPhotos.Margin = new Thickness(319, 185, 0, 0);
                    this.butCamara.Margin = new Thickness(0, 185, 27, 0);
                }
                else
                {
                    this.butPhotos.Margin = new Thickness(319, 305, 0, 0);
                    this.butCamara.Margin = new Thickness(0, 305, 27, 0);
                }
            }
            else
            {
                // Unchecking hides both buttons again; a new tap on the toggle shows them again.
                this.butPhotos.Visibility = System.Windows.Visibility.Collapsed;
                this.butCamara.Visibility = System.Windows.Visibility.Collapsed;
            }

        }

        // 点击查看Club显示的图片
        private void lstClubImages_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Each photo tile is an Image built in AddImageToList; taps from any other kind of
            // sender are ignored.
            System.Windows.Controls.Image image = sender as System.Windows.Controls.Image;
            if (image != null)
            {
                // The tag holds the tile's index into the current club's AdvCollection, so the
                // picture id of that entry is passed to the picture page.
                int index = (int)image.Tag;
                this.NavigationService.Navigate(new Uri("/Views/ClubImagePage.xaml?PictureId="
                    + this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex].AdvCollection[index]._pictureId, UriKind.Relative));
            }
        }

        // 最热RadioButton点击事件
        private void radMostHot_Click(object sender, RoutedEventArgs e)
        {
            // Restarts the current club from position 0: the shown photos, the pending queue and
            // the three columns are all cleared before the first page of 20 is asked for again
            // with sort value 2, hottest.
            this.progressOverlay.Visibility = System.Windows.Visibility.Visible;

            // 清空当前显示的图片列表
            this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex].AdvCollection.Clear();

            // 清空从服务器下载到准备显示的图片队列
            this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex]._clubDetialList.Clear();

            // clear image list
            ClearImageList();

            // 向服务器请求俱乐部列表
            ClubGetDetailProtocol clubDetailProtocol = new ClubGetDetailProtocol(
                QuickTransferLibV2.Configs.VariableParam.m_CertigierID,
                this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex].ClubID,
                3,
                2,
                System.Convert.ToInt32(QuickTransferLibV2.Configs.VariableParam.m_LocationLanguage),
                20,
                0,
                proGetClubDetailRespCallback
                );
            clubDetailProtocol.ProtocolRun();

            // 最热最新标志置为最热
            this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex].m_IsMostNew = false;
        }

        // 最新RadioButton点击事件
        private void radMostNew_Click(object sender, RoutedEventArgs e)
        {
            // Same reset as radMostHot_Click, but the request asks for sort value 1, newest.
            this.progressOverlay.Visibility = System.Windows.Visibility.Visible;

            // 清空当前显示的图片列表
            this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex].AdvCollection.Clear();

            // clear current image list
            this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex]._clubDetialList.Clear();

            // clear image list
            ClearImageList();

            // 发送请求
            ClubGetDetailProtocol clubDetailProtocol = new ClubGetDetailProtocol(
                QuickTransferLibV2.Configs.VariableParam.m_CertigierID,
                this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex].ClubID,
                3,
                1,
                System.Convert.ToInt32(QuickTransferLibV2.Configs.VariableParam.m_LocationLanguage),
                20,
                0,
                proGetClubDetailRespCallback
                );
            clubDetailProtocol.ProtocolRun();

            // 最热最新标志置为最新
            this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex].m_IsMostNew = true;
        }

        // 点击选择图片按钮
        private void butPhotos_Click(object sender, RoutedEventArgs e)
        {
            // The button stays disabled until the chooser's Completed handler runs, so a second
            // tap cannot open another chooser meanwhile.
            this.butPhotos.IsEnabled = false;

            // A new chooser and handler are made per tap; the handler saves the photo and moves on
            // to the send page.
            PhotoChooserTask photoChooserTask = new PhotoChooserTask();
            photoChooserTask.Completed += new EventHandler<PhotoResult>(photoChooserTask_Completed);
            photoChooserTask.Show();
        }

        // 点击拍照按钮
        private void butCamara_Click(object sender, RoutedEventArgs e)
        {
            // Disabled until camera_Completed re-enables it, for the same reason as the gallery
            // button.
            this.butCamara.IsEnabled = false;
            CameraCaptureTask cameraCaptureTask = new CameraCaptureTask();
            cameraCaptureTask.Completed += new EventHandler<PhotoResult>(camera_Completed);
            cameraCaptureTask.Show();
        }

        // 增加广告点击事件
        private void imgAdvImage_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // 取得当前Club对象
            ClubContent clubContent = this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex];

            // 广告类型
            switch (clubContent.AdvImage._advType)
            {

                // Type 0 switches to the club whose id is in the extra info; if no club matches,
                // nothing changes.
                case 0:
                    // 跳转类别
                    // 从大到小循环所有Pivot,根据ID进行pivot切换
                    for (int i = 0; i < this.m_ClubItemViewMode.ClubPivotItem.Count(); i++)
                    {
                        // The extra info has to parse as a number here, or Convert throws.
                        if (System.Convert.ToInt64(clubContent.AdvImage._advExtrenInfo) 
                            == this.m_ClubItemViewMode.ClubPivotItem[i].ClubID)
                        {
                            // Setting SelectedIndex changes the visible section just as a swipe to
                            // that club would.
                            this.pivotClub.SelectedIndex = i;
                            break;
                        }
                    }
                    break;

                // Type 1 opens the in-app web page, with the extra info as its address and the
                // club title as page title, both escaped so characters such as & or ? inside them
                // do not break the query string.
                case 1:
                    // 活动类型，此处打开带WebBrowser的内部页面
                    Uri uri = new Uri("/Views/ClubAdvPage.xaml?Url=" + Uri.EscapeDataString(clubContent.AdvImage._advExtrenInfo) + "&Title=" + Uri.EscapeDataString(clubContent.HeadTitle), UriKind.Relative);
                    this.NavigationService.Navigate(uri);
                    break;

                case 2:
                    // 外部URL,打开浏览器显示URL
                    WebBrowserTask webBrowserTask = new WebBrowserTask();
                    // The extra info must be an absolute URL, or the Uri constructor throws before
                    // Show runs.
                    webBrowserTask.Uri = new Uri(clubContent.AdvImage._advExtrenInfo, UriKind.Absolute);
                    // Only Show is guarded; if it fails, the failure is logged and the tap does
                    // nothing else.
                    try
                    {
                        webBrowserTask.Show();
                    }
                    catch
                    {
                        Logger.LoggerToFile(LOGGER_LEVEL.MESSAGE, "WebBrowserTask Show Error");
                    }
                    break;

                // Type 3 acts as a tap on the join button, but only when that button is visible
                // for this club.
                case 3:
                    // 加入类型
                    // 先判断“立即加入”按钮状态,若为“不可见”状态不向下做动作
                    if(this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex].butJoinVisibility == System.Windows.Visibility.Visible)
                    {
                        // 取得所有的到达指定类型的子项列表
                        PivotItem pivotItem = (PivotItem)pivotClub.ItemContainerGenerator.
                                            ContainerFromItem(pivotClub.SelectedItem);
                        // The join toggle lives inside the section's item template, so it is found
                        // by walking the visual tree and matching its name.
                        List<System.Windows.Controls.Primitives.ToggleButton> list
                            = HelperUIElement.GetVisualChildCollection<System.Windows.Controls.Primitives.ToggleButton>(pivotItem);
                        // 轮寻指定名字的子对象
                        foreach (System.Windows.Controls.Primitives.ToggleButton toggle in list)
                        {
                            if (toggle.Name == "butJoinNow")
                            {
                                // 设置为立即加入状态,调用Click函数,显示打开相册和拍照按钮
                                toggle.IsChecked = true;
                                // Simulates the user pressing join, so the same login check and
                                // button placement apply.
                                this.butJoinNow_Click(toggle, null);
                                break;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        // 每次加载时执行的动作
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // A full collection is forced each time the page is shown, before any new images are
            // decoded.
            GC.Collect();

            // 每次打开Pivot的时候初始化操作按钮（选择文件和拍照按钮）
            this.butPhotos.Visibility = System.Windows.Visibility.Collapsed;
            this.butCamara.Visibility = System.Windows.Visibility.Collapsed;

            // 每次切换Pivot时设置立即加入按钮的状态为“未选中”
            PivotItem pivotItem = (PivotItem)pivotClub.ItemContainerGenerator.
                                                ContainerFromItem(pivotClub.SelectedItem);
            // ContainerFromItem can give null, for example before any club section has been
            // generated, and then there is no toggle to reset.
            if (pivotItem != null)
            {
                List<System.Windows.Controls.Primitives.ToggleButton> list
                    = HelperUIElement.GetVisualChildCollection<System.Windows.Controls.Primitives.ToggleButton>(pivotItem);
                foreach (System.Windows.Controls.Primitives.ToggleButton toggle in list)
                {
                    if (toggle.Name == "butJoinNow")
                    {
                        toggle.IsChecked = false;
                        break;
                    }
                }
            }

            // 获得用户ID,向服务器请求Club列表
            if (m_ClubItemViewMode.ClubPivotItem.Count() == 0)
            {
                // Clubs are asked for only while the pivot has none, so coming back from another
                // page keeps the loaded clubs and their photos.
                this.progressOverlay.Visibility = System.Windows.Visibility.Visible;
                // Only an exception while starting the request is caught here; a failed reply is
                // handled by proGetClubIntroRespCallback, which also hides the overlay.
                try
                {
                    ClubGetIntroProtocol clubIntroProtocol = new ClubGetIntroProtocol(
                        QuickTransferLibV2.Configs.VariableParam.m_CertigierID,
                        System.Convert.ToInt32(QuickTransferLibV2.Configs.VariableParam.m_LocationLanguage),
                        proGetClubIntroRespCallback
                        );
                    clubIntroProtocol.ProtocolRun();
                }
                catch
                {
                    Logger.LoggerToFile(LOGGER_LEVEL.MESSAGE, "ClubGetIntroProtocol Run Error");
                    this.progressOverlay.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Leaving the page hides the busy overlay; a request still in flight keeps running, and
        /// its callback hides the overlay again when it returns.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            this.progressOverlay.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {

        }

        // 右划Club界面调用回调函数
        private void pivotClub_LoadedPivotItem(object sender, PivotItemEventArgs e)
        {
            // 第一次选择的时候加载图片
            ClubContent clubContent = this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex];
            // Only the first visit to a club loads its first page of 20; later visits keep what is
            // already shown.
            if (clubContent.AdvCollection.Count <= 0)
            {
                // The first request's sort comes from the club's IsSortMostNew: 1 asks for newest,
                // 2 for hottest.
                this.progressOverlay.Visibility = System.Windows.Visibility.Visible;
                // 清空当前图显示的片列表
                clubContent.AdvCollection.Clear();

                // 清空当前Club的下载队列
                clubContent._clubDetialList.Clear();

                // 获得用户ID,向服务器请求Club Detial
                ClubGetDetailProtocol clubDetailProtocol = new ClubGetDetailProtocol(
                    QuickTransferLibV2.Configs.VariableParam.m_CertigierID,
                    clubContent.ClubID,
                    3,
                    (clubContent.IsSortMostNew ? 1 : 2),
                    System.Convert.ToInt32(QuickTransferLibV2.Configs.VariableParam.m_LocationLanguage),
                    20,
                    0,
                    proGetClubDetailRespCallback
                    );
                clubDetailProtocol.ProtocolRun();
            }
            else
            {
                // Later visits go on with any pictures still queued for the club.
                this.DownloadImageFromList();
            }

            // 关联Pivot滑动时事件
            PivotItem pivotItem = (PivotItem)pivotClub.ItemContainerGenerator.
                                            ContainerFromItem(pivotClub.SelectedItem);
            // The section's list box holds the photo columns; its vertical scroll bar drives
            // paging in ListBoxScrollBar_ValueChanged.
            ListBox listbox = HelperUIElement.GetVisualChild<ListBox>(pivotItem);
            // 获得Listbox里面的ScrollBar
            List<System.Windows.Controls.Primitives.ScrollBar> scrollBalList = HelperUIElement.GetVisualChildCollection<System.Windows.Controls.Primitives.ScrollBar>(listbox);
            // 找到垂直ScrollBar, 关联监听动作
            foreach (System.Windows.Controls.Primitives.ScrollBar scroll in scrollBalList)
            {
                // Horizontal scroll bars get no handler.
                if (scroll.Orientation == System.Windows.Controls.Orientation.Vertical)
                {
                    // A pivot item loads on each visit, so the handler is taken off before it is
                    // attached, and the scroll bar keeps one.
                    scroll.ValueChanged -= new RoutedPropertyChangedEventHandler<double>(ListBoxScrollBar_ValueChanged);
                    scroll.ValueChanged += new RoutedPropertyChangedEventHandler<double>(ListBoxScrollBar_ValueChanged);
                }
            }

            // 寻找“立即加入”按钮,将状态置为“未选中”状态
            List<System.Windows.Controls.Primitives.ToggleButton> list
                = HelperUIElement.GetVisualChildCollection<System.Windows.Controls.Primitives.ToggleButton>(pivotItem);
            // The join toggle is unchecked each time a section is shown, matching the photo
            // buttons, which pivotClub_SelectionChanged hides.
            foreach (System.Windows.Controls.Primitives.ToggleButton toggle in list)
            {
                if (toggle.Name == "butJoinNow")
                {
                    toggle.IsChecked = false;
                    break;
                }
            }
        }

        // ScrollBar滚动时的侦听函数,目的是滚动到最后一张时自动向上加载图片
        private void ListBoxScrollBar_ValueChanged(object sender, RoutedEventArgs e)
        {
            // Only one load-more request at a time; the flag is cleared in the detail response
            // callback.
            if (m_IsNetworkRequesting)
            {
                return;
            }
            // Example: Maximum 3000 and Value 2850 gives 2850 >= 2800, so the next page is asked
            // for if the club has one; Value 2700 does nothing.
            System.Windows.Controls.Primitives.ScrollBar scroll = (System.Windows.Controls.Primitives.ScrollBar)sender;
                object currValue = scroll.GetValue(System.Windows.Controls.Primitives.ScrollBar.ValueProperty);
                object maxValue  = scroll.GetValue(System.Windows.Controls.Primitives.ScrollBar.MaximumProperty);
                // Skips values of exactly 1, and only the vertical bar triggers paging.
                if (currValue != null && maxValue != null
                    && Convert.ToDouble(currValue) != 1
                    && Convert.ToDouble(maxValue) != 1
                    && scroll.Orientation == System.Windows.Controls.Orientation.Vertical)
                {
                    // Starts loading the next page when within 200 of the bottom, continuing from
                    // the server's nextPos.
                    if (Convert.ToDouble(currValue) >= (Convert.ToDouble(maxValue) - 200))
                    {
                        // 判断是否允许往上加载
                        ClubContent clubContent = this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex];
                        // m_haveNext and m_nextPos come from the previous detail reply; once the
                        // server reports no further items, scrolling to the bottom sends nothing.
                        if (clubContent.m_haveNext == true)
                        {
                            // Set before sending, so the many ValueChanged events raised while one
                            // scroll goes on cannot start duplicate requests.
                            m_IsNetworkRequesting = true;
                            this.progressOverlay.Visibility = System.Windows.Visibility.Visible;

                            // 加载图片 发送请求, 1为最新 2为最热
                            int sort = (clubContent.IsSortMostNew ? 1 : 2);
                            ClubGetDetailProtocol clubDetailProtocol = new ClubGetDetailProtocol(
                                QuickTransferLibV2.Configs.VariableParam.m_CertigierID,
                                clubContent.ClubID,
                                3,
                                sort,
                                Convert.ToInt32(QuickTransferLibV2.Configs.VariableParam.m_LocationLanguage),
                                20,
                                clubContent.m_nextPos,
                                proGetClubDetailRespCallback
                            );
                            clubDetailProtocol.ProtocolRun();
                        }
                    }
                }
        }

        // 向服务器请求Club简易列表的回调函数
        private void proGetClubIntroRespCallback(ClubGetIntro_Response respContent, Exception ex, String svrResponse)
        {
            // Success needs no exception, a reply object, result code 0 and the message "ok";
            // anything else is treated as a network error.
            if (ex == null && respContent != null && respContent._ResualtCode == 0 && respContent._message == "ok")
            {
                // 找到Client List后,清空并重新创建
                m_ClubInfo.Clear();
                // The reply's clubs replace any still pending; the sections already in the pivot
                // are left alone.
                foreach (ClubIntroInfo l in respContent._clubInfoValue)
                {
                    m_ClubInfo.Add(l);
                }

                // 请求成功后显示第一个俱乐部
                m_ClubItemViewMode.AddClubItem(m_ClubInfo.ElementAt<ClubIntroInfo>(0));
                // Removing the added club leaves only those the timer still has to add, and the
                // timer starts only if any remain.
                m_ClubInfo.RemoveAt(0);
                if (m_ClubInfo.Count() > 0)
                {
                    // 延时100毫秒, 开始循环添加后面的项
                    pivotTimer.Start();
                }
            }
            else
            {
                // The message box is shown on the UI thread, and the page goes back when it can,
                // since it has nothing to show without clubs.
                this.Dispatcher.BeginInvoke(() =>
                    {
                        MessageBox.Show(Language.CLUB_MSG_NET_ERROR);
                        // 判断是否是可以回退的
                        if (this.NavigationService.CanGoBack)
                        {
                            this.NavigationService.GoBack();
                        }
                    }
                    );
            }
            // The overlay is hidden on success and failure alike.
            this.progressOverlay.Visibility = System.Windows.Visibility.Collapsed;
        }

        // 向服务器请求单个Club详细列表的回调函数
        private void proGetClubDetailRespCallback(ClubGetDetail_Response respContent, Exception ex, String svrResponse)
        {
            if (ex == null && respContent != null && respContent._ResualtCode == 0 && respContent._message == "ok")
            {
                // 取得当前Club
                ClubContent clubContent = this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex];

                // 设置广告
                if (respContent._clubDetailValue._clubAdvInfo != null 
                    && HelperImage.IsSupportedImageType(respContent._clubDetailValue._clubAdvInfo._advImageURL))
                {
                    // The banner shows only when the reply has banner info whose URL HelperImage
                    // accepts as an image type; its fields are copied into the club's AdvImage,
                    // which the tap handler and the banner download read later.
                    clubContent.AdvImageVisibility = System.Windows.Visibility.Visible;
                    clubContent.listboxHeight = listboxHeightAdv;
                    clubContent.AdvImage._advId = respContent._clubDetailValue._clubAdvInfo._advId;
                    clubContent.AdvImage._advName = respContent._clubDetailValue._clubAdvInfo._advName;
                    clubContent.AdvImage._advImageURL = respContent._clubDetailValue._clubAdvInfo._advImageURL;
                    // The banner's result code is used as the banner type that the tap handler
                    // switches on.
                    clubContent.AdvImage._advType = respContent._clubDetailValue._clubAdvInfo._ResualtCode;
                    // The cache path is built from the banner URL, so a later reply with the same
                    // banner loads it from storage instead of downloading it again.
                    clubContent.AdvImage._advImagePath = HelperFile.GetShareImagePath(respContent._clubDetailValue._clubAdvInfo._advImageURL, true);
                    clubContent.AdvImage._advExtrenInfo = respContent._clubDetailValue._clubAdvInfo._advExtrenInfo;
                    // Records which section asked for the banner, so the download callback can
                    // tell whether that section is still shown.
                    clubContent.AdvImage.PivotId = this.pivotClub.SelectedIndex;

                    // 广告显示
                    if (GlobalConfigInstance.m_IsolatedStorage.FileExists(clubContent.AdvImage._advImagePath))
                    {
                        // A cached file that cannot be decoded is deleted by ShowClubAdvImage, so
                        // the banner is hidden with the list at full height, and the next reply
                        // downloads it afresh.
                        bool loadSucess = this.ShowClubAdvImage(clubContent.AdvImage._advImagePath);
                        if (loadSucess == false)
                        {
                            clubContent.AdvImageVisibility = System.Windows.Visibility.Collapsed;
                            clubContent.listboxHeight = listboxHeightNoAdv;
                        }
                    }
                    else
                    {
                        // Not cached: an async download starts, and the request is kept on
                        // AdvImage so DownloadAdvImageCallback can end it.
                        Uri uri = new Uri(clubContent.AdvImage._advImageURL);
                        HttpWebRequest httpWebRequest = WebRequest.Create(uri) as HttpWebRequest;
                        clubContent.AdvImage.Request = httpWebRequest;
                        httpWebRequest.BeginGetResponse(new AsyncCallback(DownloadAdvImageCallback), clubContent.AdvImage);
                    }
                }
                else
                {
                    // With no usable banner, the list gets the taller height.
                    clubContent.AdvImageVisibility = System.Windows.Visibility.Collapsed;
                    clubContent.listboxHeight = listboxHeightNoAdv;
                }

                // 设置Club下载列表
                if (respContent._clubDetailValue._clubInfo != null)
                {
                    // New items are appended, so a load-more reply extends the queue behind any
                    // pictures still waiting.
                    foreach (ClubDetailCotent l in respContent._clubDetailValue._clubInfo._clubDetialList)
                    {
                        clubContent._clubDetialList.Add(l);
                    }

                    // check next
                    if (respContent._clubDetailValue._clubInfo._haveNextItem == 0)
                    {
                        // A _haveNextItem of 0 means more items exist and _nextPos is where the
                        // next page starts; any other value stops further paging for this club.
                        clubContent.m_haveNext = true;
                        clubContent.m_nextPos = respContent._clubDetailValue._clubInfo._nextPos;
                    }
                    else
                    {
                        clubContent.m_haveNext = false;
                    }

                    // Draining starts only when the reply had a club info part; the photos appear
                    // as DownloadImageFromList works through the queue.
                    DownloadImageFromList();
                }
            }
            else
            {
                this.Dispatcher.BeginInvoke(() =>
                    {
                        MessageBox.Show(Language.CLUB_MSG_NET_ERROR);
                    }
                    );
            }
            this.progressOverlay.Visibility = System.Windows.Visibility.Collapsed;

            // 发送-接收数据
            m_IsNetworkRequesting = false;
        }

        // DownloadImageFromList
        private void DownloadImageFromList()
        {
            // The cached-file check and the download target both use the path HelperFile builds
            // from the picture URL, the same cache later visits read.
            IsolatedStorageFile myIsolatedStorage = IsolatedStorageFile.GetUserStoreForApplication();
            ClubContent clubContent = this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex];

            // Works through the download queue front to back. Cached images are shown at once and
            // dropped; the first image that must be fetched starts one request and returns, and
            // its completion callback calls back in here, so only one photo download is in flight
            // at a time.
            while (clubContent._clubDetialList.Count > 0)
            {
                // A fresh DownInfo per entry carries the picture's data and its section index
                // through the async download.
                DownInfo info = new DownInfo();
                ClubDetailCotent clubDetail = clubContent._clubDetialList.ElementAt<ClubDetailCotent>(0);
                info.Info._pictureId = clubDetail._pictureId;
                info.Info._pictureName = clubDetail._pictureName;
                info.Info._pictureImageURL = clubDetail._pictureImageURL;
                info.Info._pictureImagePath = HelperFile.GetShareImagePath(clubDetail._pictureImageURL, true);
                info.Info._pictureWidth = clubDetail._pictureWidth;
                info.Info._pictureHeigh = clubDetail._pictureHeigh;
                info.Info._showWidth = 138;
                // Scales the photo to the fixed column width while keeping its aspect ratio, e.g.
                // a 1000x1500 photo gets 1500*138/1000 = 207. Integer division truncates, and a
                // zero picture width throws a divide-by-zero.
                info.Info._showHeigh = clubDetail._pictureHeigh * info.Info._showWidth / clubDetail._pictureWidth;
                // Tags the download with the requesting section, so DownloadFileCallback can put
                // it back in that club's queue if the user swipes away.
                info.PivotId = this.pivotClub.SelectedIndex;
                // Entries whose path is not an accepted image type are dropped without being shown
                // or downloaded.
                if (HelperImage.IsSupportedImageType(info.Info._pictureImagePath))
                {
                    // 如果已经下载完成则在列表中显示该图片
                    if (myIsolatedStorage.FileExists(info.Info._pictureImagePath))
                    {
                        // A cached image that decodes is added to AdvCollection and to a column in
                        // one step, so its index matches the tile's tag.
                        try
                        {
                            using (var isolatedFileStream = myIsolatedStorage.OpenFile(info.Info._pictureImagePath, FileMode.Open))
                            {
                                info.Info._pictureSource = new BitmapImage();
                                info.Info._pictureSource.SetSource(isolatedFileStream);
                            }
                            clubContent.AdvCollection.Add(info.Info);
                            AddImageToList(clubContent.AdvCollection.Count - 1, info.Info);
                        }
                        catch
                        {
                            // A cached file that fails to decode is logged and deleted, so the
                            // check below finds no file and downloads it again.
                            Logger.LoggerToFile(LOGGER_LEVEL.MINOR, info.Info._pictureImagePath);
                            myIsolatedStorage.DeleteFile(info.Info._pictureImagePath);
                        }
                    }
                    // 如果没下载完成则下载该图片
                    if (!myIsolatedStorage.FileExists(info.Info._pictureImagePath))
                    {
                        // The entry leaves the queue as soon as its request starts; if the user
                        // has swiped away when it finishes, DownloadFileCallback puts it back at
                        // the front.
                        Uri uri = new Uri(clubDetail._pictureImageURL);
                        HttpWebRequest httpWebRequest = WebRequest.Create(uri) as HttpWebRequest;
                        info.Request = httpWebRequest;
                        httpWebRequest.BeginGetResponse(new AsyncCallback(DownloadFileCallback), info);
                        // 从列表中删除该对象
                        clubContent._clubDetialList.RemoveAt(0);

                        return;
                    }
                }
                // Reached for cached images already shown and for unsupported types alike.
                clubContent._clubDetialList.RemoveAt(0);
            }
        }

        // 增加图片
        private void AddImageToList(int index, ClubItemInfo info)
        {
            // Builds a tile of the scaled size computed in DownloadImageFromList, with the bitmap
            // stretched to fill it.
            Image image = new Image();

            image.Stretch = System.Windows.Media.Stretch.Fill;
            image.Margin = new Thickness(0, 0, 0, 8);
            image.Source = info._pictureSource;
            image.Width = info._showWidth;
            image.Height = info._showHeigh;
            // The tag is the index into AdvCollection, which the tap handler uses to look up the
            // picture id, so images must be added to the collection and the panels in the same
            // order.
            image.Tag = index;
            // Each tile gets its own tap handler.
            image.Tap += new EventHandler<System.Windows.Input.GestureEventArgs>(lstClubImages_Tap);

            // 找到ListBox
            PivotItem pivotItem = (PivotItem)pivotClub.ItemContainerGenerator.
                                    ContainerFromItem(pivotClub.SelectedItem);
            // Finds the current section's list box; the three column panels are named elements
            // inside its template.
            ListBox listbox = HelperUIElement.GetVisualChild<ListBox>(pivotItem);

            // 找到StackPanel
            StackPanel panelLeft = (StackPanel)listbox.FindName("m_LineLeftPanel");
            StackPanel panelMiddle = (StackPanel)listbox.FindName("m_LineMiddlePanel");
            StackPanel panelRight = (StackPanel)listbox.FindName("m_LineRightPanel");
            // Puts each new image into whichever of the three columns is currently shortest, ties
            // going left first, so the columns stay about the same height.
            double minHeigh = Math.Min(Math.Min(panelLeft.Height, panelMiddle.Height), panelRight.Height);
            // Example: column heights 300, 250 and 250 give a minimum of 250; left does not match
            // and middle does, so the tile goes in the middle column, which grows to 250 plus the
            // tile height plus 8.
            if(minHeigh == panelLeft.Height)
            {
                panelLeft.Children.Add(image);
                // Resize Panel Heigh, 8 for visual spacing
                panelLeft.Height += image.Height + 8;
            }
            else if (minHeigh == panelMiddle.Height)
            {
                panelMiddle.Children.Add(image);
                // Resize Panel Heigh, 8 for visual spacing
                panelMiddle.Height += image.Height + 8;
            }
            else
            {
                panelRight.Children.Add(image);
                // Resize Panel Heigh, 8 for visual spacing
                panelRight.Height += image.Height + 8;
            }
        }

        // 显示Club广告图，显示成功返回true, 失败false
        private bool ShowClubAdvImage(String fileName)
        {
            // Sets the decoded banner on the current section's club, which the view shows; if the
            // read or the decode fails, the file is deleted so a later reply downloads it again.
            try
            {
                using (var isolatedFileStream = GlobalConfigInstance.m_IsolatedStorage.OpenFile(fileName, FileMode.Open))
                {
                    this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex].AdvImageSource = new BitmapImage();
                    this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex].AdvImageSource.SetSource(isolatedFileStream);
                }
            }
            catch
            {
                Logger.LoggerToFile(LOGGER_LEVEL.MINOR, fileName);
                GlobalConfigInstance.m_IsolatedStorage.DeleteFile(fileName);
                return false;
            }
            return true;
        }

        // 下载推广图片回调函数
        private void DownloadAdvImageCallback(IAsyncResult result)
        {
            // 先把原始的Pivot对象保存下来, 一定是主线程调用
            ClubContent clubContent = null;
            // This assignment runs later on the UI thread, so clubContent can still be null when
            // the code below runs on the response thread. It is the club the banner was asked
            // for, which may no longer be the one shown.
            this.Dispatcher.BeginInvoke(() =>
            {
                clubContent = this.m_ClubItemViewMode.ClubPivotItem[((ClubAdvInfo)result.AsyncState).PivotId];
            }
            );

            // Same streaming scheme as DownloadFileCallback, but it writes straight to the final
            // path without a temporary name.
            HttpWebResponse response = null;
            IsolatedStorageFileStream writerStream = null;
            try
            {
                // AsyncState is the club's AdvImage that was passed to BeginGetResponse.
                ClubAdvInfo info = (ClubAdvInfo)result.AsyncState;
                HttpWebRequest request = info.Request;
                response = request.EndGetResponse(result) as HttpWebResponse;
                Stream responseStream = response.GetResponseStream();
                BinaryReader reader = new BinaryReader(responseStream);

                IsolatedStorageFile myIsolatedStorage = IsolatedStorageFile.GetUserStoreForApplication();
                // FileMode.Create truncates any existing file at that path.
                writerStream = myIsolatedStorage.OpenFile(info._advImagePath, FileMode.Create, FileAccess.ReadWrite);

                // Reads at most 1024 bytes at a time and stops at end of stream or, when
                // ContentLength is known (not negative), once that many bytes are written; for
                // example, ContentLength 2500 takes reads of 1024, 1024 and 452.
                long write_len = 0;
                byte[] buffer = new byte[1024];
                int len = 0;
                do
                {
                    len = reader.Read(buffer, 0, buffer.Length);
                    if (len > 0)
                    {
                        try
                        {
                            writerStream.Write(buffer, 0, len);
                            write_len += len;
                        }
                        catch (Exception streamEx)
                        {
                            Logger.LoggerToFile(LOGGER_LEVEL.MINOR, streamEx.Message);
                            // The stream is closed, the partial file is deleted and the banner is
                            // hidden before returning; the finally block still runs afterwards.
                            writerStream.Close();
                            // 删除无效文件
                            if (myIsolatedStorage.FileExists(info._advImagePath))
                            {
                                myIsolatedStorage.DeleteFile(info._advImagePath);
                            }
                            this.Dispatcher.BeginInvoke(() =>
                            {
                                clubContent.AdvImageVisibility = System.Windows.Visibility.Collapsed;
                                clubContent.listboxHeight = listboxHeightNoAdv;
                            }
                            );
                            return;
                        }
                    }

                } while (len > 0 && (response.ContentLength < 0 || write_len < response.ContentLength));

                writerStream.Flush();
                writerStream.Close();

                // The banner is shown only if its section is still selected; otherwise the file
                // stays cached for a later reply.
                this.Dispatcher.BeginInvoke(() =>
                    {
                        // 检测Pivot页面是否仍然是当初显示的Club
                        if (info.PivotId == this.pivotClub.SelectedIndex)
                        {
                            bool loadSucess = this.ShowClubAdvImage(info._advImagePath);
                            if (loadSucess == false)
                            {
                                clubContent.AdvImageVisibility = System.Windows.Visibility.Collapsed;
                                clubContent.listboxHeight = listboxHeightNoAdv;
                            }
                        } 
                    }
                    );
            }
            catch (Exception ex)
            {
                // Any failure while requesting or downloading hides the banner and gives the list
                // its full height, on the UI thread.
                Logger.LoggerToFile(LOGGER_LEVEL.MINOR, ex.Message);
                this.Dispatcher.BeginInvoke(() =>
                {
                    clubContent.AdvImageVisibility = System.Windows.Visibility.Collapsed;
                    clubContent.listboxHeight = listboxHeightNoAdv;
                }
                );
            }
            finally
            {
                // The response and the file are closed however the download ends.
                if (response != null)
                {
                    response.Close();
                }
                if (writerStream != null)
                {
                    writerStream.Close();
                }
            }
        }

        // 下载完成回调函数
        private void DownloadFileCallback(IAsyncResult result)
        {
            HttpWebResponse response = null;
            IsolatedStorageFileStream writerStream = null;
            try
            {
                // AsyncState is the DownInfo built in DownloadImageFromList.
                DownInfo info = (DownInfo)result.AsyncState;
                HttpWebRequest request = info.Request;
                response = request.EndGetResponse(result) as HttpWebResponse;
                Stream responseStream = response.GetResponseStream();
                BinaryReader reader = new BinaryReader(responseStream);

                IsolatedStorageFile myIsolatedStorage = IsolatedStorageFile.GetUserStoreForApplication();
                // Writes to a ".dl" temporary name and renames only after the whole body has
                // arrived, so a half-written file is never found under the final path and taken
                // for a cached image.
                writerStream = myIsolatedStorage.OpenFile(info.Info._pictureImagePath + ".dl", FileMode.Create, FileAccess.ReadWrite);

                // Same 1024-byte read loop as the banner download; the loop stops before end of
                // stream only when ContentLength is known.
                long write_len = 0;
                byte[] buffer = new byte[1024];
                int len = 0;
                do
                {
                    len = reader.Read(buffer, 0, buffer.Length);
                    if (len > 0)
                    {
                        try
                        {
                            writerStream.Write(buffer, 0, len);
                            write_len += len;
                        }
                        catch(Exception streamEx)
                        {
                            Logger.LoggerToFile(LOGGER_LEVEL.MINOR, streamEx.Message);
                            writerStream.Close();
                            // 删除无效文件
                            if (myIsolatedStorage.FileExists(info.Info._pictureImagePath + ".dl"))
                            {
                                myIsolatedStorage.DeleteFile(info.Info._pictureImagePath + ".dl");
                            }
                            // On a write failure the broken file is removed and the queue moves on
                            // to the next image, on the UI thread that owns the pivot.
                            this.Dispatcher.BeginInvoke(() => this.DownloadImageFromList());
                            return;
                        }
                    }

                } while (len > 0 && (response.ContentLength < 0 || write_len < response.ContentLength));

                writerStream.Flush();
                writerStream.Close();

                // If the rename fails, the outer catch logs it and moves the queue on to the next
                // image.
                myIsolatedStorage.MoveFile(info.Info._pictureImagePath + ".dl", info.Info._pictureImagePath);

                // 展示图片
                this.Dispatcher.BeginInvoke(() =>
                    {
                        // 检测Pivot页面是否仍然是当初显示的Club
                        if (info.PivotId == this.pivotClub.SelectedIndex)
                        {
                            // The bitmap is decoded inside the dispatcher call, on the UI thread,
                            // where the image is also added to the columns.
                            ClubContent clubContent = this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex];
                            try
                            {
                                using (var isolatedFileStream = myIsolatedStorage.OpenFile(info.Info._pictureImagePath, FileMode.Open))
                                {
                                    info.Info._pictureSource = new BitmapImage();
                                    info.Info._pictureSource.SetSource(isolatedFileStream);
                                }
                                clubContent.AdvCollection.Add(info.Info);
                                AddImageToList(clubContent.AdvCollection.Count - 1, info.Info);
                            }
                            catch
                            {
                                // A file that fails to decode is deleted, and the queue still
                                // moves on below.
                                Logger.LoggerToFile(LOGGER_LEVEL.MINOR, info.Info._pictureImagePath);
                                myIsolatedStorage.DeleteFile(info.Info._pictureImagePath);
                            }
                        
                            // Continues with the next queued image only after this one has been
                            // added, which keeps the column order matching the order in
                            // AdvCollection.
                            this.DownloadImageFromList();
                        }
                        else
                        {
                            // The user has moved to another club: the picture goes back to the head
                            // of its own club's queue, which goes on when that club is shown again.
                            this.m_ClubItemViewMode.ClubPivotItem[info.PivotId]._clubDetialList.Insert(0, new ClubDetailCotent { _pictureId = info.Info._pictureId, _pictureName = info.Info._pictureName,
                                _pictureImageURL = info.Info._pictureImageURL, _pictureWidth = info.Info._pictureWidth, _pictureHeigh = info.Info._pictureHeigh });
                        }
                    }
                    );
            }
            catch
            {
                Logger.LoggerToFile(LOGGER_LEVEL.MINOR, "download image error");
                // A picture that cannot be fetched is skipped and the queue moves on to the next.
                this.Dispatcher.BeginInvoke(() => this.DownloadImageFromList());
            }
            finally
            {
                // The response and the file are closed however the download ends.
                if (response != null)
                {
                    response.Close();
                }
                if (writerStream != null)
                {
                    writerStream.Close();
                }
            }
        }

        // 选择图片后调用的函数
        private void photoChooserTask_Completed(object sender, PhotoResult e)
        {
            // On cancel, only the re-enabling of the button at the end runs.
            if (e.TaskResult == TaskResult.OK)
            {
                // Reads the whole photo to hash it, then rewinds the stream so it can be decoded
                // again.
                byte[] arrayAllBits = new byte[e.ChosenPhoto.Length];
                e.ChosenPhoto.Read(arrayAllBits, 0, Convert.ToInt32(e.ChosenPhoto.Length));
                e.ChosenPhoto.Seek(0, SeekOrigin.Begin);
                byte[] result;
                using (SHA1Managed sha = new SHA1Managed())
                {
                    result = sha.ComputeHash(arrayAllBits);
                }

                // The file name is the SHA-1 of the photo bytes, so choosing the same photo again
                // reuses the saved file instead of encoding it again.
                string filePath = @"/SendImage/" + BitConverter.ToString(result).Replace("-","") + Path.GetExtension(e.OriginalFileName);

                // If a file with that name already exists, it is reused as it is and only the
                // navigation runs.
                if (!GlobalConfigInstance.m_IsolatedStorage.FileExists(filePath))
                {
                    // The target file exists before decoding; on decode failure the empty file is
                    // closed and deleted, so a later pick of the same photo is not taken as
                    // already saved.
                    using (var isolatedFileStream = GlobalConfigInstance.m_IsolatedStorage.CreateFile(filePath))
                    {
                        BitmapImage bf = new BitmapImage();
                        // CreateOptions None makes the bitmap decode during SetSource, so its
                        // pixel size is ready for the size check below.
                        bf.CreateOptions = BitmapCreateOptions.None;
                        try
                        {
                            bf.SetSource(e.ChosenPhoto);
                        }
                        catch
                        {
                            MessageBox.Show(Language.CLUB_MSG_LOAD_IMAGE_FAILED);
                            isolatedFileStream.Close();
                            GlobalConfigInstance.m_IsolatedStorage.DeleteFile(filePath);
                            this.butPhotos.IsEnabled = true;
                            return;
                        }

                        WriteableBitmap wf = null;
                        // Images over 786432 pixels (1024x768) are scaled down with 768 passed as
                        // the target size before saving as JPEG at quality 85.
                        if (bf.PixelWidth * bf.PixelHeight > 786432)
                        {
                            wf = HelperImage.GetZoomWritableImage(bf, 768, false);
                        }
                        else
                        {
                            wf = new WriteableBitmap(bf);
                        }
                        // Saves at quality 85; the 0 is SaveJpeg's orientation argument.
                        wf.SaveJpeg(isolatedFileStream, wf.PixelWidth, wf.PixelHeight, 0, 85);
                    }
                }

                // The send page gets the escaped club title, the club id and the saved file's path
                // in its query string.
                this.Dispatcher.BeginInvoke(() =>
                {
                    Uri uri = new Uri("/Views/SendImagePage.xaml?ClubMode=" + Uri.EscapeDataString(this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex].HeadTitle)
                        + "&ClubId=" + this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex].ClubID + "&ImagePath=" + filePath, UriKind.Relative);
                    this.NavigationService.Navigate(uri);
                }
                );
            }

            // Runs after both a saved photo and a cancel; the decode-failure path re-enables the
            // button itself before it returns.
            this.butPhotos.IsEnabled = true;
        }

        // 后方摄像头拍照回调
        private void camera_Completed(object sender, PhotoResult e)
        {
            // Same flow as photoChooserTask_Completed, with an added step that rotates the picture
            // according to its EXIF orientation before saving.
            if (e.TaskResult == TaskResult.OK)
            {
                // Save Photo in local directory
                byte[] arrayAllBits = new byte[e.ChosenPhoto.Length];
                e.ChosenPhoto.Read(arrayAllBits, 0, Convert.ToInt32(e.ChosenPhoto.Length));
                e.ChosenPhoto.Seek(0, SeekOrigin.Begin);
                byte[] result;
                using (SHA1Managed sha = new SHA1Managed())
                {
                    result = sha.ComputeHash(arrayAllBits);
                }
                // Same SHA-1 naming as for chosen photos, so the same capture saved twice reuses
                // one file.
                string filePath = @"/SendImage/" + BitConverter.ToString(result).Replace("-", "") + Path.GetExtension(e.OriginalFileName);
                if (!GlobalConfigInstance.m_IsolatedStorage.FileExists(filePath))
                {
                    using (var isolatedFileStream = GlobalConfigInstance.m_IsolatedStorage.CreateFile(filePath))
                    {
                        // Read JpeInfo for Exif orientation
                        ExifLib.JpegInfo jpgInfo = ExifLib.ExifReader.ReadJpeg(e.ChosenPhoto, e.OriginalFileName);
                        // Reading EXIF moved the stream, so it is rewound before the bitmap
                        // decodes it.
                        e.ChosenPhoto.Seek(0, SeekOrigin.Begin);

                        // Save Pictures
                        BitmapImage bf = new BitmapImage();
                        bf.CreateOptions = BitmapCreateOptions.None;
                        try
                        {
                            bf.SetSource(e.ChosenPhoto);
                        }
                        catch
                        {
                            MessageBox.Show(Language.CLUB_MSG_LOAD_IMAGE_FAILED);
                            isolatedFileStream.Close();
                            GlobalConfigInstance.m_IsolatedStorage.DeleteFile(filePath);
                            this.butCamara.IsEnabled = true;
                            return;
                        }

                        WriteableBitmap wf = null;
                        // Same 786432-pixel limit and scaling call as for chosen photos.
                        if (bf.PixelWidth * bf.PixelHeight > 786432)
                        {
                            wf = HelperImage.GetZoomWritableImage(bf, 768, false);
                        }
                        else
                        {
                            wf = new WriteableBitmap(bf);
                        }

                        // Rotation happens after scaling, so it works on the smaller bitmap.
                        switch (jpgInfo.Orientation)
                        {
                            // TopRight turns 90, BottomRight 180 and BottomLeft 270 degrees;
                            // TopLeft, Undefined and every other value, mirrored ones included,
                            // are saved unrotated.
                            case ExifLib.ExifOrientation.TopRight:
                                wf = HelperImage.GetRotatedWriteableBitmap(wf, HelperImage.ROTATE_ANGLE.ROTATE_90_DEGREE);
                                break;
                            case ExifLib.ExifOrientation.BottomRight:
                                wf = HelperImage.GetRotatedWriteableBitmap(wf, HelperImage.ROTATE_ANGLE.ROTATE_180_DEGREE);
                                break;
                            case ExifLib.ExifOrientation.BottomLeft:
                                wf = HelperImage.GetRotatedWriteableBitmap(wf, HelperImage.ROTATE_ANGLE.ROTATE_270_DEGREE);
                                break;
                            case ExifLib.ExifOrientation.TopLeft:
                                break;
                            case ExifLib.ExifOrientation.Undefined:
                                break;
                            default:
                                break;
                        }
                        wf.SaveJpeg(isolatedFileStream, wf.PixelWidth, wf.PixelHeight, 0, 85);
                    }
                }

                this.Dispatcher.BeginInvoke(() =>
                {
                    Uri uri = new Uri("/Views/SendImagePage.xaml?ClubMode=" + Uri.EscapeDataString(this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex].HeadTitle)
                        + "&ClubId=" + this.m_ClubItemViewMode.ClubPivotItem[this.pivotClub.SelectedIndex].ClubID + "&ImagePath=" + filePath, UriKind.Relative);
                    this.NavigationService.Navigate(uri);
                }
                    );
            }
            this.butCamara.IsEnabled = true;
        }

        // 清空列表
        private void ClearImageList()
        {
            // Works only on the current section; the callers have already emptied AdvCollection
            // and the queue before this runs.
            PivotItem pivotItem = (PivotItem)pivotClub.ItemContainerGenerator.
                                    ContainerFromItem(pivotClub.SelectedItem);
            ListBox listbox = HelperUIElement.GetVisualChild<ListBox>(pivotItem);

            // Scrolls back to the top before the columns are emptied so the next page starts at
            // the top.
            listbox.SelectedIndex = 0;
            // UpdateLayout lets the list box settle on the new selection before ScrollIntoView
            // uses it.
            listbox.UpdateLayout();
            listbox.ScrollIntoView(listbox.SelectedItem);

            // 找到StackPanel
            StackPanel panelLeft = (StackPanel)listbox.FindName("m_LineLeftPanel");
            StackPanel panelMiddle = (StackPanel)listbox.FindName("m_LineMiddlePanel");
            StackPanel panelRight = (StackPanel)listbox.FindName("m_LineRightPanel");
            panelLeft.Children.Clear();
            // Heights go back to 0 because the shortest-column choice reads these Height values.
            panelLeft.Height = 0;
            panelMiddle.Children.Clear();
            panelMiddle.Height = 0;
            panelRight.Children.Clear();
            panelRight.Height = 0;
        }

        /// <summary>
        /// Any change of section hides the photo buttons, and pivotClub_LoadedPivotItem then
        /// unchecks the join toggle of the section that appears.
        /// </summary>
        private void pivotClub_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.butPhotos.Visibility = System.Windows.Visibility.Collapsed;
            this.butCamara.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Adds one pending club per 100 ms tick so the pivot gains its sections gradually instead
        /// of all at once; stops itself once the queue of remaining clubs is empty.
        /// </summary>
        private void PivotTimerCallback(object sender, EventArgs e)
        {
            if (m_ClubInfo.Count() > 0)
            {
                m_ClubItemViewMode.AddClubItem(m_ClubInfo.ElementAt<ClubIntroInfo>(0));
                m_ClubInfo.RemoveAt(0);
            }
            else 
            {
                // Example: with four clubs, the intro callback adds the first, three ticks add the
                // rest, and the fourth tick finds the list empty and stops the timer.
                pivotTimer.Stop();
            }
        }
    }
}
