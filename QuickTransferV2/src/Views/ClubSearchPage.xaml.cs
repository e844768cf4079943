/*
 * Searches club pictures by the text in the search box and shows the results as a three-column
 * image wall on each of three pivots. A search, or a scroll near the bottom of the list, sends a
 * ClubSearchProtocol request whose callback queues the returned items in the current pivot's
 * ClubContent. DownloadImageFromList then works through that queue, loading cached pictures from
 * isolated storage and starting at most one HTTP download per call. Each finished download is
 * written to a temporary file, renamed, and handed back to the UI thread, which shows it and calls
 * DownloadImageFromList again to continue the queue. Shown pictures are kept in AdvCollection, and
 * each Image's Tag holds its index there so a tap can open that picture's page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using QuickTransferLibV2.Misc;
using QuickTransferLibV2.Protocol;
using QuickTransferLibV2.Logs;
using System.ComponentModel;
using Microsoft.Phone.Controls;
using System.IO.IsolatedStorage;
using System.IO;
using QuickTransferLibV2.Configs;
using System.Net;
using System.Collections.ObjectModel;
using Microsoft.Phone.Shell;
using LanguagePackage;
using System.Windows.Resources;
using System.Windows.Media.Imaging;
using ThemesPackage;
using System.Windows.Navigation;

namespace QuickTransferV2
{ 
    public partial class ClubSearchPage : PhoneApplicationPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Number of pivots; pivot SelectedIndex values 0 to 2 index the per-pivot arrays and the
        /// three PV_SEARCH_ constants below.
        /// </summary>
        private const int SEARCH_TYPE_SIZE = 3;
        private const int PV_SEARCH_ACCOUNTID = 0;
        private const int PV_SEARCH_PHONENUM = 1;
        private const int PV_SEARCH_CONTENT = 2;
        /// <summary>
        /// Sent as the fifth argument of every ClubSearchProtocol request, for the first page and
        /// for each following page alike.
        /// </summary>
        private const int REAL_DOWN_SIZE = 20;
        /// <summary>
        /// Display width of every picture; its height is scaled from this in DownloadImageFromList.
        /// </summary>
        private const int SHOW_IMAGE_WIDTH = 138;
        /// <summary>
        /// A scroll within this many units of the scroll bar's maximum asks for the next page.
        /// </summary>
        private const int DOWN_HEIGHT_THRESHOLD = 200;

        /// <summary>
        /// Set only when a next-page request starts and cleared in the search callback, so further
        /// scroll events during that request do not send duplicates.
        /// </summary>
        private bool m_IsNetworkRequesting;

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// One entry per pivot: _clubDetialList queues results not yet shown, AdvCollection holds
        /// the shown pictures in display order, and m_haveNext and m_nextPos hold the paging state
        /// for the next request.
        /// </summary>
        private ClubContent[] m_PivotSearch = new ClubContent[SEARCH_TYPE_SIZE];
        private ApplicationBarIconButton m_AppBarSearch = new ApplicationBarIconButton(new Uri("/icons/appbar.check.rest.png", UriKind.Relative));

        // 构造函数
        public ClubSearchPage()
        {
            // The application bar is built after InitializeComponent so the page's ApplicationBar
            // can be replaced with the one built in code.
            InitializeComponent();
            BuildApplicationBar();

            // Every pivot gets empty collections up front, so the search callback and the download
            // code can add to them without null checks.
            for (int i = 0; i < SEARCH_TYPE_SIZE; i++)
            {
                m_PivotSearch[i] = new ClubContent();
                m_PivotSearch[i]._clubDetialList = new ObservableCollection<ClubDetailCotent>();
                m_PivotSearch[i].AdvCollection = new ObservableCollection<ClubItemInfo>();
            }

            progressOverlay.Visibility = Visibility.Collapsed;
        }

        private void BuildApplicationBar()
        {
            ApplicationBar = new ApplicationBar();

            ApplicationBar.BackgroundColor = Color.FromArgb(255, 20, 20, 20);
            ApplicationBar.ForegroundColor = Colors.White;

            m_AppBarSearch.Text = Language.APPBAR_BUT_SEARCH;
            ApplicationBar.Buttons.Add(m_AppBarSearch);

            m_AppBarSearch.Click += new EventHandler(appBarSearch_Click);
        }

        /// <summary>
        /// Shows the overlay, navigates back itself, and cancels the default back handling so it
        /// does not navigate a second time.
        /// </summary>
        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            progressOverlay.Visibility = Visibility.Visible;
            NavigationService.GoBack();
            e.Cancel = true;
        }

        private void appBarSearch_Click(object sender, EventArgs e)
        {
            ClubSearch();
        }

        private void txtSearchContent_ActionIconTapped(object sender, EventArgs e)
        {
            ClubSearch();
        }

        private void ClubSearch()
        {
            String search_content = txtSearchContent.Text;

            //for bug at XDE,workaround
            txtSearchContent.Visibility = Visibility.Collapsed;
            txtSearchContent.Visibility = Visibility.Visible;

            // An empty search box sends no request and leaves the current results in place.
            if (null == search_content || 0 >= search_content.Length)
            {
                return;
            }

            progressOverlay.Visibility = Visibility.Visible;

            // The server's search type is one more than the pivot index, so pivot 0 sends type 1
            // and pivot 2 sends type 3.
            int seachtype = pivotSearchType.SelectedIndex + 1;
            // Only the current pivot's results are cleared; the other pivots keep theirs.
            m_PivotSearch[pivotSearchType.SelectedIndex].AdvCollection.Clear();
            m_PivotSearch[pivotSearchType.SelectedIndex]._clubDetialList.Clear();
            
            // Column heights go back to 0 because AddImageToList picks a column by comparing these
            // heights.
            GetLeftPanel().Children.Clear();
            GetLeftPanel().Height = 0;
            GetMiddlePanel().Children.Clear();
            GetMiddlePanel().Height = 0;
            GetRightPanel().Children.Clear();
            GetRightPanel().Height = 0;

            // A new search always starts at position 0; later pages use the saved m_nextPos.
            ClubSearchProtocol protocol = new ClubSearchProtocol(VariableParam.m_CertigierID,
                                                                    search_content, 
                                                                    seachtype, 
                                                                    Convert.ToInt32(VariableParam.m_LocationLanguage), 
                                                                    REAL_DOWN_SIZE,
                                                                    0,
                                                                    proClubSearchRespCallback);
            protocol.ProtocolRun();

            //给Pivot栏的ListBox绑定ScrollBar事件
            ListBox curListBox = GetCurListBox();
            // The scroll bars are looked up inside the current pivot's ListBox, so only that list
            // triggers paging.
            List<ScrollBar> scroll_item = HelperUIElement.GetVisualChildCollection<ScrollBar>(curListBox);
            foreach (ScrollBar item in scroll_item)
            {
                if (item.Orientation == Orientation.Vertical)
                {
                    // Each search comes here, so the handler is taken off before it is attached.
                    item.ValueChanged -= ListBoxScrollBar_ValueChanged;
                    item.ValueChanged += ListBoxScrollBar_ValueChanged;
                }
            }

        }

        /// <summary>
        /// Maps the pivot index to its ListBox; any other index gives null.
        /// </summary>
        private ListBox GetCurListBox()
        {
            switch (pivotSearchType.SelectedIndex)
            {
                case PV_SEARCH_ACCOUNTID:
                    return lstSearchId;
                case PV_SEARCH_PHONENUM:
                    return lstSearchNum;
                case PV_SEARCH_CONTENT:
                    return lstSearchContent;
                default :
                    break;
            }

            return null;
        }

        /// <summary>
        /// Handles both the first page and later pages: results are appended to the queue of
        /// whichever pivot is selected when the response arrives.
        /// </summary>
        private void proClubSearchRespCallback(ClubSearch_Response respContent, Exception ex, String svrResponse)
        {
            // Success needs no exception, a response, a result code of 0 and the message "ok";
            // anything else shows the network error message.
            if (null == ex && null != respContent && 0 == respContent._ResualtCode && respContent._message == "ok")
            {
                if (null != respContent._clubDetialList)
                {
                    foreach(ClubDetailCotent item in respContent._clubDetialList)
                    {
                        m_PivotSearch[pivotSearchType.SelectedIndex]._clubDetialList.Add(item);
                    }

                    // A _haveNextItem of 0 marks more results, and the position for the next
                    // request is saved; any other value stops scroll paging for this pivot.
                    if (0 == respContent._haveNextItem)
                    {
                        m_PivotSearch[pivotSearchType.SelectedIndex].m_haveNext = true;
                        m_PivotSearch[pivotSearchType.SelectedIndex].m_nextPos = respContent._nextPos;
                    }
                    else
                    {
                        m_PivotSearch[pivotSearchType.SelectedIndex].m_haveNext = false;
                    }

                    // Starts showing the newly queued items.
                    DownloadImageFromList();
                }
                else
                {
                    MessageBox.Show(Language.SEARCH_WND_NO_IMAGE);
                }
            }
            else
            {
                MessageBox.Show(Language.CLUB_MSG_NET_ERROR);
            }
           
            // The overlay and the request flag are reset on every outcome, so both errors and
            // successes allow the next scroll request.
            progressOverlay.Visibility = Visibility.Collapsed;
            m_IsNetworkRequesting = false;
        }

        /// <summary>
        /// Drains the current pivot's queue from its head: cached pictures are shown right away and
        /// removed, unsupported types are dropped, and the first picture with no cached file starts
        /// a download and ends the loop.
        /// </summary>
        private void DownloadImageFromList()
        {
            IsolatedStorageFile myIsolatedStorage = IsolatedStorageFile.GetUserStoreForApplication();
            ClubContent content = m_PivotSearch[pivotSearchType.SelectedIndex];

            while (0 < content._clubDetialList.Count)
            {
                DownInfo down_info = new DownInfo();
                ClubDetailCotent item = content._clubDetialList.ElementAt<ClubDetailCotent>(0);

                down_info.Info._pictureId = item._pictureId;
                down_info.Info._pictureName = item._pictureName;
                down_info.Info._pictureImageURL = item._pictureImageURL;
                // The local file path comes from the picture URL, so the same URL maps to the same
                // cached file across searches.
                down_info.Info._pictureImagePath = HelperFile.GetShareImagePath(item._pictureImageURL, true);
                down_info.Info._pictureWidth = item._pictureWidth;
                down_info.Info._pictureHeigh = item._pictureHeigh;
                down_info.Info._showWidth = SHOW_IMAGE_WIDTH;
                // Height is scaled to keep the aspect ratio, e.g. a picture 400 wide and 600 high
                // shows at 138 by 207.
                down_info.Info._showHeigh = (item._pictureHeigh * down_info.Info._showWidth) / item._pictureWidth;
                down_info.PivotId = pivotSearchType.SelectedIndex;

                // Pictures whose path is not a supported image type skip both branches and are
                // removed at the end of the loop.
                if (HelperImage.IsSupportedImageType(down_info.Info._pictureImagePath))
                {
                    // A cached file is loaded into a BitmapImage while the stream is open, then
                    // added to the shown collection and to a column.
                    if (myIsolatedStorage.FileExists(down_info.Info._pictureImagePath))
                    {
                        try
                        {
                            using (Stream stream = myIsolatedStorage.OpenFile(down_info.Info._pictureImagePath, System.IO.FileMode.Open))
                            {
                                down_info.Info._pictureSource = new BitmapImage();
                                down_info.Info._pictureSource.SetSource(stream);
                            }
                            content.AdvCollection.Add(down_info.Info);
                            AddImageToList(content.AdvCollection.Count - 1, down_info.Info);
                        }
                        catch
                        {
                            Logger.LoggerToFile(LOGGER_LEVEL.eLOGGER_LEVEL_ERROR, down_info.Info._pictureImagePath);
                            // A cached file that cannot be loaded is deleted, so the check below
                            // finds it missing and downloads it again.
                            myIsolatedStorage.DeleteFile(down_info.Info._pictureImagePath);
                        }
                    }

                    // Reached both when nothing was cached and when a bad cached file was just
                    // deleted.
                    if (!myIsolatedStorage.FileExists(down_info.Info._pictureImagePath))
                    {
                        Uri requestUrl = new Uri(item._pictureImageURL);
                        HttpWebRequest request = HttpWebRequest.Create(requestUrl) as HttpWebRequest;
                        down_info.Request = request;

                        // The DownInfo carries the request and the pivot index to
                        // DownloadFileCallback, which continues the queue when it finishes.
                        request.BeginGetResponse(new AsyncCallback(DownloadFileCallback), down_info);

                        // The item leaves the queue before the download ends; if the pivot changes
                        // meanwhile, the callback puts it back.
                        content._clubDetialList.RemoveAt(0);

                        break;
                    }
                }

                // Removes items that were shown from the cache or skipped as unsupported.
                content._clubDetialList.RemoveAt(0);
            }
        }

        /// <summary>
        /// Places a picture in the shortest of the current pivot's three columns, so the wall stays
        /// roughly even in height.
        /// </summary>
        private void AddImageToList(int index, ClubItemInfo info)
        {
            Image img = new Image();
            img.Stretch = Stretch.UniformToFill;
            img.Margin = new Thickness(0, 0, 0, 8);//8的间隔
            img.Source = info._pictureSource;
            img.Width = info._showWidth;
            img.Height = info._showHeigh;
            // The Tag is the picture's index in AdvCollection, which lstClubImages_Tap uses to
            // find its id.
            img.Tag = index;
            img.Tap += lstClubImages_Tap;

            StackPanel leftPanel = GetLeftPanel();
            StackPanel middlePanel = GetMiddlePanel();
            StackPanel rightPanel = GetRightPanel();

            // Ties go to the left column, then the middle one: after a reset all heights are 0, so
            // the first three pictures go left, middle, right; with heights 215, 0 and 100 the
            // next goes to the middle.
            double minHeight = Math.Min(Math.Min(leftPanel.Height, middlePanel.Height), rightPanel.Height);
            if (minHeight == leftPanel.Height)
            {
                leftPanel.Children.Add(img);
                leftPanel.Height += (img.Height + 8);//8的间隔
            }
            else if (minHeight == middlePanel.Height)
            {
                middlePanel.Children.Add(img);
                middlePanel.Height += (img.Height + 8);//8的间隔
            }
            else
            {
                rightPanel.Children.Add(img);
                rightPanel.Height += (img.Height + 8);//8的间隔
            }
        }

        /// <summary>
        /// This and the two methods below map the pivot index to that pivot's column panels; any
        /// other index gives null.
        /// </summary>
        private StackPanel GetLeftPanel()
        {
            switch (pivotSearchType.SelectedIndex)
            {
                case PV_SEARCH_ACCOUNTID:
                    return m_LineLeftPanelId;
                case PV_SEARCH_PHONENUM:
                    return m_LineLeftPanelNum;
                case PV_SEARCH_CONTENT:
                    return m_LineLeftPanelContent;
                default:
                    break;
            }

            return null;
        }

        private StackPanel GetMiddlePanel()
        {
            switch (pivotSearchType.SelectedIndex)
            {
                case PV_SEARCH_ACCOUNTID:
                    return m_LineMiddlePanelId;
                case PV_SEARCH_PHONENUM:
                    return m_LineMiddlePanelNum;
                case PV_SEARCH_CONTENT:
                    return m_LineMiddlePanelContent;
                default:
                    break;
            }

            return null;
        }

        private StackPanel GetRightPanel()
        {
            switch (pivotSearchType.SelectedIndex)
            {
                case PV_SEARCH_ACCOUNTID:
                    return m_LineRightPanelId;
                case PV_SEARCH_PHONENUM:
                    return m_LineRightPanelNum;
                case PV_SEARCH_CONTENT:
                    return m_LineRightPanelContent;
                default:
                    break;
            }

            return null;
        }

        private void lstClubImages_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            Image img = sender as Image;
            if (null != img)
            {
                // 获取被tap图片的id, 并根据id读取将要显示的图片	
                int index = (int)img.Tag;
                // The index is looked up in the selected pivot's AdvCollection, matching how
                // AddImageToList numbered that pivot's images.
                NavigationService.Navigate(new System.Uri("/Views/ClubImagePage.xaml?PictureId=" + m_PivotSearch[pivotSearchType.SelectedIndex].AdvCollection[index]._pictureId, UriKind.Relative));
            }
        }

        /// <summary>
        /// Runs when the HTTP response arrives, off the UI thread; page state is touched only
        /// through Dispatcher.BeginInvoke.
        /// </summary>
        private void DownloadFileCallback(IAsyncResult result)
        {
            HttpWebResponse response = null;
            IsolatedStorageFileStream fsDown = null;
            try
            {
                DownInfo info = (DownInfo)result.AsyncState;
                HttpWebRequest request = info.Request;
                response = request.EndGetResponse(result) as HttpWebResponse;
                //以二进制方式读取流
                Stream responseStream = response.GetResponseStream();
                BinaryReader br = new BinaryReader(responseStream);

                IsolatedStorageFile myIsolatedStorage = IsolatedStorageFile.GetUserStoreForApplication();
                // Data goes to a ".dl" file first, so the real path, which DownloadImageFromList
                // treats as a finished cache entry, only appears after a full download.
                fsDown = myIsolatedStorage.OpenFile(info.Info._pictureImagePath + ".dl", System.IO.FileMode.Create, FileAccess.ReadWrite);

                long downSize = 0;

                int nSize = 0;
                byte[] buffer = new byte[1024];
                // Reads in 1024-byte blocks until the stream ends or the byte count reaches
                // ContentLength; a negative ContentLength means unknown length, so reading goes on
                // to the end of the stream.
                do
                {
                    nSize = br.Read(buffer, 0, buffer.Length);

                    if (nSize > 0)
                    {
                        try
                        {
                            fsDown.Write(buffer, 0, nSize);
                            downSize += nSize;
                        }
                        catch (Exception exp)
                        {
                            Logger.LoggerToFile(LOGGER_LEVEL.eLOGGER_LEVEL_ERROR, exp.Message);
                            fsDown.Close();

                            //删除该文件
                            if (myIsolatedStorage.FileExists(info.Info._pictureImagePath + ".dl"))
                            {
                                myIsolatedStorage.DeleteFile(info.Info._pictureImagePath + ".dl");
                            }

                            // A failed write abandons this picture and moves on to the next one so
                            // the rest of the list still loads, on the UI thread that owns the lists.
                            Dispatcher.BeginInvoke(() => DownloadImageFromList());
                            return;
                        }
                    }

                } while (nSize > 0 && (response.ContentLength < 0 || downSize < response.ContentLength));

                fsDown.Flush();
                fsDown.Close();

                // Renaming makes the finished file visible under its cache path.
                myIsolatedStorage.MoveFile(info.Info._pictureImagePath + ".dl", info.Info._pictureImagePath);

                //刷新界面需要调用Dispatcher刷新UI
                Dispatcher.BeginInvoke(() =>
                {
                    //如果在下载过程中。我们切换图集则不需要再添加图片
                    if(info.PivotId == pivotSearchType.SelectedIndex)
                    {
                        try
                        {
                            // The pivot is the one the download was for, so the picture joins that
                            // pivot's wall; a load failure deletes the file and logs its path.
                            ClubContent content = m_PivotSearch[pivotSearchType.SelectedIndex];

                            using (Stream stream = myIsolatedStorage.OpenFile(info.Info._pictureImagePath, System.IO.FileMode.Open))
                            {
                                info.Info._pictureSource = new BitmapImage();
                                info.Info._pictureSource.SetSource(stream);
                            }
                            content.AdvCollection.Add(info.Info);
                            AddImageToList(content.AdvCollection.Count - 1, info.Info);
                        }
                        catch
                        {
                            Logger.LoggerToFile(LOGGER_LEVEL.eLOGGER_LEVEL_ERROR, info.Info._pictureImagePath);
                            myIsolatedStorage.DeleteFile(info.Info._pictureImagePath);
                        }

                        // Continues with the rest of the queue whether or not this picture loaded.
                        DownloadImageFromList();
                    }
                    else
                    {
                        // The user has moved to another pivot: the picture goes back to the head of
                        // its own pivot's list, which goes on when that pivot is shown again.
                        m_PivotSearch[info.PivotId]._clubDetialList.Insert(0, new ClubDetailCotent { _pictureId = info.Info._pictureId, _pictureName = info.Info._pictureName,
                            _pictureImageURL = info.Info._pictureImageURL, _pictureWidth = info.Info._pictureWidth, _pictureHeigh = info.Info._pictureHeigh });
                    }
                });
            }
            catch
            {
                // A picture that cannot be fetched is skipped and the rest of the list still loads.
                Logger.LoggerToFile(LOGGER_LEVEL.eLOGGER_LEVEL_ERROR, "download image error");
                // Posted to the UI thread because DownloadImageFromList reads the pivot and
                // changes the collections.
                Dispatcher.BeginInvoke(() => DownloadImageFromList());
            }
            finally
            {
                // The response and the file are closed however the download ends.
                if (null != response)
                {
                    // On the success path fsDown was already closed once before the rename; it is
                    // closed again here.
                    response.Close();
                }
                if (null != fsDown)
                {
                    fsDown.Close();
                }
            }

        }

        /// <summary>
        /// A pivot shown again goes on with the pictures still listed for it.
        /// </summary>
        private void pivotSearchType_LoadedPivotItem(object sender, PivotItemEventArgs e)
        {
            // A picture put back while another pivot was shown is already renamed into the cache,
            // so this call loads it from storage instead of downloading it again.
            DownloadImageFromList();
        }

        /// <summary>
        /// Asks for the next page when the vertical scroll bar of the current list nears its end,
        /// using the same search text and type and the saved m_nextPos.
        /// </summary>
        private void ListBoxScrollBar_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (m_IsNetworkRequesting)
            {
                return;
            }

            ScrollBar scroll = (ScrollBar)sender;
            // Value and Maximum are read as dependency properties; either being exactly 1 skips
            // paging.
            object value = scroll.GetValue(RangeBase.ValueProperty);
            object maximum = scroll.GetValue(RangeBase.MaximumProperty);

            //网上的例子maximum-1就可以，由于在XDE中，XDE的逻辑有问题，所以我们maximum-200，这样才能触发滚动下载
            if (null != value && null != maximum && 1 != (double)value && 1 != (double)maximum && Orientation.Vertical == scroll.Orientation)
            {
                // With a maximum of 1500, any value of 1300 or more asks for the next page.
                if ((double)value >= (double)maximum - DOWN_HEIGHT_THRESHOLD)
                {
                    ClubContent content = m_PivotSearch[pivotSearchType.SelectedIndex];
                    // Without more results nothing is sent and the request flag stays clear.
                    if(content.m_haveNext)
                    {
                        // Set before the request starts, so scroll events that arrive before the
                        // callback return early.
                        m_IsNetworkRequesting = true;
                        progressOverlay.Visibility = Visibility.Visible;
                        String search_content = txtSearchContent.Text;
                        int seachtype = pivotSearchType.SelectedIndex + 1;
     
                        ClubSearchProtocol protocol = new ClubSearchProtocol(VariableParam.m_CertigierID,
                                                                                search_content,
                                                                                seachtype,
                                                                                Convert.ToInt32(VariableParam.m_LocationLanguage),
                                                                                REAL_DOWN_SIZE,
                                                                                content.m_nextPos,
                                                                                proClubSearchRespCallback);
                        protocol.ProtocolRun();
                    }
                }
            }
        }
    }
}
