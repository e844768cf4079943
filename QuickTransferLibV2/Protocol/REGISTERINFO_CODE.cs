/*
 * Values of ReceiverInfo._registerInfo, read from JSON as the numbers 0 and 1.
 */
namespace QuickTransferLibV2.Protocol
{
    public enum REGISTERINFO_CODE
    {
        USER_NOT_REGISTER = 0,
        USER_REGISTERED = 1
    }
}
