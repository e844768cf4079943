/*
 * Keeps a bindable list of face thumbnails built from database FaceContent records. Callers add
 * records through AddFaceThumbItem(FaceContent), which copies AutoId, ThumbPath and ImagePath into
 * a new FaceThumb. The new item is appended only when no listed item has the same AutoId. Both
 * classes raise PropertyChanged so bound views refresh.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using QuickTransferLibV2.Database;
using System.Xml.Serialization;

namespace QuickTransferV2
{
    public class FaceThumb : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for ThumbPath, the only FaceThumb member that raises a change
        /// notification; later changes to AutoId or ImagePath raise none.
        /// </summary>
        private string m_ThumbPath;

        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
            }
        }

        public string ThumbPath
        {
            get
            {
                return m_ThumbPath;
            }
            set
            {
                // Skips the event when the same path is assigned again.
                if (m_ThumbPath != value)
                {
                    m_ThumbPath = value;
                    NotifyPropertyChanged("ThumbPath");
                }
            }
        }

        public int AutoId { get; set; }
        public string ImagePath { get; set; }
    }

    public class FaceThumbCollection : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
            }
        }

        private ObservableCollection<FaceThumb> m_AllFaceThumbItems =
        new ObservableCollection<FaceThumb>();

        public ObservableCollection<FaceThumb> AllFaceThumbItems
        {
            get
            {
                return m_AllFaceThumbItems;
            }
            set
            {
                // Replacing the whole collection needs its own notification, since bindings
                // watching the old ObservableCollection would not see the new one.
                m_AllFaceThumbItems = value;
                NotifyPropertyChanged("AllFaceThumbItems");
            }
        }

        private void AddFaceThumbItem(FaceThumb item)
        {
            AllFaceThumbItems.Add(item);
        }
        public void AddFaceThumbItem(FaceContent faceContentItem)
        {
            // Deduplicates on AutoId: if a thumb with AutoId 5 is already listed, another record
            // with AutoId 5 adds nothing, and its paths are not copied over the existing item's.
            // Items otherwise keep their arrival order.
            var filterdItems = from v in this.AllFaceThumbItems
                               where v.AutoId == faceContentItem.AutoId
                               select v;
            if (filterdItems.Any() == false)
            {
                FaceThumb newFaceItem = new FaceThumb();
                newFaceItem.AutoId = faceContentItem.AutoId;
                newFaceItem.ThumbPath = faceContentItem.ThumbPath;
                newFaceItem.ImagePath = faceContentItem.ImagePath;
                AddFaceThumbItem(newFaceItem);
            }
        }
    }
}
