/*
 * One bit per service, so bindings combine: Sina|Tencent is 5.
 */
using System;

namespace QuickTransferLibV2.Configs
{
    [Flags]
    public enum WeiBoBindStatus
    {
        NotBinding = 0,
        Sina = 1,
        Renren = 2,
        Tencent = 4,
        Facebook = 8
    }
}
