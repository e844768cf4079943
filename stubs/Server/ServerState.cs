// Stands in for the app's server database: everything the server replacement keeps, saved as state.json in the state folder.
using System.Collections.Generic;

namespace QuickTransferServer
{
    public class ServerState
    {
        #region Fields
        public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        public Dictionary<long, MessageRecord> Messages = new Dictionary<long, MessageRecord>();
        public List<ClubPicture> Uploads = new List<ClubPicture>();
        public Dictionary<long, PictureCounter> Counters = new Dictionary<long, PictureCounter>();
        public long NextAccountId = 10001;
        public long NextMessageId = 1;
        public long NextPictureId = 100001;
        public long NextNoticeId = 1;
        #endregion
    }
}
