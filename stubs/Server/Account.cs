// Stands in for one account record of the app's server.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace QuickTransferServer
{
    public class Account
    {
        #region Fields
        public string Phone;
        public long AutoId;
        public bool Registered;
        public string Password;
        public string NickName;
        public string HeadIcon;
        public List<string> Certs = new List<string>();
        public string VerifyCode;
        public DateTime VerifyTime;
        public bool Verified;
        public List<DateTime> CodeRequests = new List<DateTime>();
        public List<JsonObject> Notices = new List<JsonObject>();
        #endregion
    }
}
