namespace QuickTransferLibV2.DataSend
{
    /// <summary>
    /// Pages import QuickTransferLibV2.DataSend; nothing of it is used.
    /// </summary>
    public static class DataSendNamespace
    {
    }
}
