// Stands in for one picture of a club on the app's server (from data/clubs.json or uploaded).
using System;

namespace QuickTransferServer
{
    public class ClubPicture
    {
        #region Fields
        public long Id;
        public long ClubId;
        public string File;
        public string Name;
        public string Text;
        public string Phone;
        public long AccountId;
        public DateTime Time;
        public int Width;
        public int Height;
        #endregion
    }
}
