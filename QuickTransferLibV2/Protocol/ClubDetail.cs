/*
 * A lone club id record; the field name is also its JSON key.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ClubDetail
    {
        #region Fields
        public long _clubId;
        #endregion
    }
}
