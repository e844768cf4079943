// Stand-in for Microsoft.Phone.Tasks.SmsComposeTask: prints the SMS it would open (PhoneHost.Print).
using System.Windows;

namespace Microsoft.Phone.Tasks
{
    public sealed class SmsComposeTask
    {
        #region Properties

        public string To { get; set; }

        public string Body { get; set; }

        #endregion

        #region Methods

        public void Show()
        {
            PhoneHost.Print("SmsComposeTask: To=" + To + " Body=" + Body);
        }

        #endregion
    }
}
