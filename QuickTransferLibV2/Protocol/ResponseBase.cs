/*
 * Fields every reply shares.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ResponseBase
    {
        #region Fields
        /// <summary>
        /// Stays -1 when the reply lacks the key, so a reply without a code reads as -1.
        /// </summary>
        public int _ResualtCode = -1;
        public string _message;
        #endregion
    }
}
