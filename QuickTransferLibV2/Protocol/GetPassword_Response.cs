/*
 * Reply to GetPassword, carrying only the ResponseBase fields.
 */
namespace QuickTransferLibV2.Protocol
{
    public class GetPassword_Response : ResponseBase
    {
    }
}
