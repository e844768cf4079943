// Stands in for one club of the app's server, read from data/clubs.json.
using System.Collections.Generic;

namespace QuickTransferServer
{
    public class Club
    {
        #region Fields
        public long Id;
        public string Name;
        public int Valiable;
        public int BannerType = -1;
        public string BannerName;
        public string BannerFile;
        public string BannerInfo;
        public List<ClubPicture> Pictures = new List<ClubPicture>();
        #endregion
    }
}
