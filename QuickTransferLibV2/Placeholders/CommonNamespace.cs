namespace QuickTransferLibV2.Common
{
    /// <summary>
    /// Pages import QuickTransferLibV2.Common; nothing of it is used.
    /// </summary>
    public static class CommonNamespace
    {
    }
}
