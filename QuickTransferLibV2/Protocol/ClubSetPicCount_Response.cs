/*
 * Reply to ClubSetPicCount, carrying only ResponseBase's _ResualtCode and _message.
 */
namespace QuickTransferLibV2.Protocol
{
    public class ClubSetPicCount_Response : ResponseBase
    {
    }
}
