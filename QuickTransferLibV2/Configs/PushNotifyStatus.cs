/*
 * Flags enum for push switches; its only bit is Toast, with value 1.
 */
using System;

namespace QuickTransferLibV2.Configs
{
    [Flags]
    public enum PushNotifyStatus
    {
        Toast = 1
    }
}
