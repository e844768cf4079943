/*
 * Body of a club detail reply, pairing a ClubAdvValue with a ClubInfoValue page.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ClubDetailValue
    {
        #region Fields
        public ClubAdvValue _clubAdvInfo;
        public ClubInfoValue _clubInfo;
        #endregion
    }
}
