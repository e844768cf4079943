/*
 * Wraps the RegisterInfo of a Logon reply under _registerInfo.
 */
namespace QuickTransferLibV2.Protocol
{
    public class LogonValue
    {
        #region Fields
        public RegisterInfo _registerInfo;
        #endregion
    }
}
