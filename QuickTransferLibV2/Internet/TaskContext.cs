/*
 * Plain holder of one transfer's kind, server URL, local path and task id, with no behavior.
 */
namespace QuickTransferLibV2.Internet
{
    public class TaskContext
    {
        #region Properties
        public TransferType Type { get; set; }
        public string ServerURL { get; set; }
        public string LocalPath { get; set; }
        public long TaskId { get; set; }
        #endregion
    }
}
