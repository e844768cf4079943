/*
 * Reply to Logon; _logonValue stays null if the JSON lacks it.
 */
namespace QuickTransferLibV2.Protocol
{
    public class Logon_Response : ResponseBase
    {
        #region Fields
        public LogonValue _logonValue;
        #endregion
    }
}
