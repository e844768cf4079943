/*
 * Holds the bindable display state for one club's pivot page, plus plain data records for its
 * advertisements and pictures. The ClubContent setters for radNewWidth, butJoinVisibility,
 * listboxHeight, AdvImageSource and AdvImageVisibility store the value and then raise
 * PropertyChanged so bound UI refreshes. The auto-properties and public fields raise nothing, so a
 * bound view sees only the value it first read. ClubAdvInfo and DownInfo each pair an
 * HttpWebRequest with a PivotId, keeping a request together with the pivot it belongs to; DownInfo
 * also carries a ClubItemInfo.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;
using QuickTransferLibV2.Protocol;
using System.Net;


namespace QuickTransferV2
{
    public class ClubContent : INotifyPropertyChanged
    {
        /// <summary>
        /// Raises the event only when a handler is subscribed, because invoking a null event
        /// delegate throws NullReferenceException.
        /// </summary>
        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// One flag drives both sort properties, so IsSortMostNew and IsSortMostHot always return
        /// opposite values; setting this field notifies neither.
        /// </summary>
        public bool m_IsMostNew;
        public bool IsSortMostNew
        {
            get { return m_IsMostNew; }
        }

        public bool IsSortMostHot
        {
            get { return !m_IsMostNew; }
        }

        /// <summary>
        /// These are public fields, not properties, so changing them raises no change notification.
        /// </summary>
        public bool m_haveNext;
        public int m_nextPos;

        private double m_radNewWidth;
        public double radNewWidth
        {
            get { return m_radNewWidth; }
            set
            {
                m_radNewWidth = value;
                NotifyPropertyChanged("radNewWidth");
            }
        }

        private Visibility m_butJoinVisibility;
        public Visibility butJoinVisibility
        {
            get { return m_butJoinVisibility; }
            set
            {
                m_butJoinVisibility = value;
                NotifyPropertyChanged("butJoinVisibility");
            }
        }
        /// <summary>
        /// HeadTitle and ClubID are set by ClubItemViewModel.AddClubItem from the club's name and
        /// id.
        /// </summary>
        public String HeadTitle { get; set; }
        public long ClubID { get; set; }

        private int m_listboxHeight;
        public int listboxHeight
        {
            get { return m_listboxHeight; }
            set
            {
                m_listboxHeight = value;
                NotifyPropertyChanged("listboxHeight");
            }
        }

        private BitmapImage m_AdvImageSource;
        public BitmapImage AdvImageSource
        {
            get { return m_AdvImageSource; }
            set
            {
                m_AdvImageSource = value;
                NotifyPropertyChanged("AdvImageSource");
            }
        }

        private Visibility m_AdvImageVisibility;
        public Visibility AdvImageVisibility
        {
            get { return m_AdvImageVisibility; }
            set
            {
                m_AdvImageVisibility = value;
                NotifyPropertyChanged("AdvImageVisibility");
            }
        }
        /// <summary>
        /// AddClubItem assigns a new ClubAdvInfo and an empty AdvCollection; replacing either one
        /// later raises no notification. Items added to the collection still notify, because it is
        /// observable.
        /// </summary>
        public ClubAdvInfo AdvImage { get; set; }
        public ObservableCollection<ClubItemInfo> AdvCollection { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public field that AddClubItem initialises to an empty collection; only the collection's
        /// own change events reach listeners.
        /// </summary>
        public ObservableCollection<ClubDetailCotent> _clubDetialList;
    }

    public class ClubAdvInfo
    {
        public long _advId { get; set; }
        public string _advName { get; set; }
        public string _advImageURL { get; set; }
        public int _advType { get; set; }
        public string _advExtrenInfo { get; set; }
        public string _advImagePath { get; set; }
        public int PivotId { get; set; }

        public HttpWebRequest Request { get; set; }
    }

    public class ClubItemInfo
    {
        public String _pictureName { get; set; }
        public long _pictureId { get; set; }
        public int _pictureWidth { get; set; }
        public int _pictureHeigh { get; set; }
        public String _pictureImageURL { get; set; }
        public String _pictureImagePath { get; set; }
        public int _showWidth { get; set; }
        public int _showHeigh { get; set; }
        public BitmapImage _pictureSource { get; set; }
        public int _index { get; set; }
    }

    public class DownInfo
    {
        /// <summary>
        /// Creating Info here means a new DownInfo always has a non-null ClubItemInfo, even before
        /// its fields are filled.
        /// </summary>
        public DownInfo()
        {
            Info = new ClubItemInfo();
        }

        public HttpWebRequest Request { get; set; }

        public int PivotId { get; set; }

        public ClubItemInfo Info { get; set; }
    }
}
