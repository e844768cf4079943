/*
 * Reply to SetPassword, carrying only the ResponseBase fields.
 */
namespace QuickTransferLibV2.Protocol
{
    public class SetPassword_Response : ResponseBase
    {
    }
}
