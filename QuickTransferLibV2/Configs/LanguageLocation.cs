namespace QuickTransferLibV2.Configs
{
    /// <summary>
    /// The UI language; its int value is the language code sent to the server.
    /// </summary>
    public enum LanguageLocation
    {
        ChineseSimplified = 0,
        English = 1
    }
}
