/*
 * Carries ClubDetailValue's _clubAdvInfo, each field filled from the JSON key of the same name.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ClubAdvValue
    {
        #region Fields
        public long _advId;
        public string _advName;
        public string _advImageURL;
        public int _ResualtCode;
        public string _advExtrenInfo;
        #endregion
    }
}
