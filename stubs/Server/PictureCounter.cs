// Stands in for the view/like/resend counters the app's server keeps per club picture.
using System.Collections.Generic;

namespace QuickTransferServer
{
    public class PictureCounter
    {
        #region Fields
        public int Views;
        public int Likes;
        public int Resends;
        public List<string> LikedBy = new List<string>();
        #endregion
    }
}
