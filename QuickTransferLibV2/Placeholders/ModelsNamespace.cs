namespace QuickTransferLibV2.Models
{
    /// <summary>
    /// Pages import QuickTransferLibV2.Models; nothing of it is used.
    /// </summary>
    public static class ModelsNamespace
    {
    }
}
