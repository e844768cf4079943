namespace QuickTransferLibV2.DataGather
{
    /// <summary>
    /// Pages import QuickTransferLibV2.DataGather; nothing of it is used.
    /// </summary>
    public static class DataGatherNamespace
    {
    }
}
