namespace QuickTransferLibV2.Executor
{
    /// <summary>
    /// Pages import QuickTransferLibV2.Executor; nothing of it is used.
    /// </summary>
    public static class ExecutorNamespace
    {
    }
}
