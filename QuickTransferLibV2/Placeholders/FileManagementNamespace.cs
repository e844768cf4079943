namespace QuickTransferLibV2.FileManagement
{
    /// <summary>
    /// Pages import QuickTransferLibV2.FileManagement; nothing of it is used.
    /// </summary>
    public static class FileManagementNamespace
    {
    }
}
