/*
 * Keeps two parallel observable lists, one of club summaries and one of per-club page content.
 * AddClubItem appends to both in the same call, so each club has its ClubContent at the same
 * index. Both AddClubItem and AddClubDetail check the club id and silently ignore an id that is
 * already present. ClubDetailCollection is a separate list that is also keyed by club id.
 */
using System.Collections.ObjectModel;
using System;
using System.ComponentModel;
using System.Linq;
using QuickTransferLibV2.Protocol;
using System.Windows;

namespace QuickTransferV2
{
    public class ClubItemViewModel : INotifyPropertyChanged
    {
        public ClubItemViewModel()
        {
            this.ClubCollection = new ObservableCollection<ClubIntroInfo>();
            this.ClubPivotItem = new ObservableCollection<ClubContent>();
        }
        private void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private ObservableCollection<ClubContent> m_ClubPivotItem;
        public ObservableCollection<ClubContent> ClubPivotItem { get { return m_ClubPivotItem; } set { m_ClubPivotItem = value; NotifyPropertyChanged("ClubPivotItem"); } }

        private ObservableCollection<ClubIntroInfo> m_ClubCollection;
        public ObservableCollection<ClubIntroInfo> ClubCollection { get { return m_ClubCollection;} set { m_ClubCollection = value; NotifyPropertyChanged("ClubCollection"); } }

        private ObservableCollection<ClubDetail> m_ClubDetailCollection;
        public ObservableCollection<ClubDetail> ClubDetailCollection { get { return m_ClubDetailCollection; } set { m_ClubDetailCollection = value; NotifyPropertyChanged("ClubDetailCollection"); } }

        public void AddClubItem(ClubIntroInfo newClubItem)
        {
            // Finds duplicates with a linear scan on _clubId, so each add costs O(n) in the number
            // of clubs.
            var items = from v in ClubCollection where v._clubId == newClubItem._clubId select v;

            if (items.Any() == false)
            {
                ClubCollection.Add(newClubItem);
                ClubContent NewContent = new ClubContent();
                NewContent.HeadTitle = newClubItem._clubName;
                NewContent.ClubID = newClubItem._clubId;
                NewContent.AdvCollection = new ObservableCollection<ClubItemInfo>();
                NewContent.AdvImage = new ClubAdvInfo();
                NewContent._clubDetialList = new ObservableCollection<ClubDetailCotent>();
                // For example, _clubValiable 1 shows the join button and narrows the width to 138;
                // 0, or any other value, hides the button and widens it to 212.
                if (newClubItem._clubValiable == 1)
                {
                    NewContent.radNewWidth = 138;
                    NewContent.butJoinVisibility = Visibility.Visible;
                }
                else
                {
                    NewContent.butJoinVisibility = Visibility.Collapsed;
                    NewContent.radNewWidth = 212;
                }
                // Appended straight after the ClubCollection.Add above, so index i in both
                // collections refers to the same club.
                ClubPivotItem.Add(NewContent);
            }
        }

        public void AddClubDetail(long clubId, ClubDetail newClubDetail)
        {
            // Matches on the clubId argument, not on the detail's own _clubId. A detail with an id
            // already present is dropped, and the existing entry is left unchanged.
            var items = from v in ClubDetailCollection where v._clubId == clubId select v;

            if (items.Any() == false)
            {
                // Writes the id into the detail so that later duplicate checks against this entry
                // match.
                newClubDetail._clubId = clubId;

                ClubDetailCollection.Add(newClubDetail);
            }
        }
    }
}
