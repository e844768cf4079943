namespace QuickTransferLibV2.Database
{
    public enum MessageStatus
    {
        /// <summary>Upload or download not done yet (or stopped, or failed).</summary>
        MESSAGE_NOSEND = 0,
        /// <summary>Upload or download done.</summary>
        MESSAGE_SUCCESS = 1,
        /// <summary>A list row whose download has finished.</summary>
        MESSAGE_FINISH = 2,
        /// <summary>A received picture that has been viewed.</summary>
        eMessageStatusReaded = 3
    }
}
