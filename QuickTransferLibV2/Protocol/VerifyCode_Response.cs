/*
 * Reply to VerifyCode, carrying only the ResponseBase fields.
 */
namespace QuickTransferLibV2.Protocol
{
    public class VerifyCode_Response : ResponseBase
    {
    }
}
