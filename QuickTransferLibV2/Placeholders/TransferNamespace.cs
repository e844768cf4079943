namespace QuickTransferLibV2.Transfer
{
    /// <summary>
    /// Pages import QuickTransferLibV2.Transfer; nothing of it is used.
    /// </summary>
    public static class TransferNamespace
    {
    }
}
