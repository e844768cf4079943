using System;

namespace QuickTransferLibV2.Configs
{
    /// <summary>
    /// Which first-use guide overlays a user has already seen.
    /// </summary>
    [Flags]
    public enum GuidSpritsStatus
    {
        NoGuidShow = 0,
        SendGuieItem = 1
    }
}
