namespace QuickTransferLibV2.View
{
    /// <summary>
    /// Pages import QuickTransferLibV2.View; nothing of it is used.
    /// </summary>
    public static class ViewNamespace
    {
    }
}
