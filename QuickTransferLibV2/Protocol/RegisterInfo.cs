/*
 * Logon result record under LogonValue, with its own _ResualtCode, _certigierID and
 * _longLinkAddress.
 */
namespace QuickTransferLibV2.Protocol
{
    public class RegisterInfo
    {
        #region Fields
        public int _ResualtCode;
        public string _certigierID;
        public string _longLinkAddress;
        #endregion
    }
}
