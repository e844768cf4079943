/*
 * One club in the ClubGetIntro list, read from JSON keys of the same names.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ClubIntroInfo
    {
        #region Fields
        public long _clubId;
        public string _clubName;
        public int _clubValiable;
        #endregion
    }
}
