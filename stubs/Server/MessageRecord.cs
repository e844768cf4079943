// Stands in for one picture message routed by the app's server.
using System;
using System.Collections.Generic;

namespace QuickTransferServer
{
    public class MessageRecord
    {
        #region Fields
        public long Id;
        public string Sender;
        public uint SendIndex;
        public List<string> Receivers = new List<string>();
        public List<string> DeliveredTo = new List<string>();
        public string Text;
        public string ImageName;
        public string File;
        public long PictureId;
        public bool Uploaded;
        public DateTime Time;
        #endregion
    }
}
