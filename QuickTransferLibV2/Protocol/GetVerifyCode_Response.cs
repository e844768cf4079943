/*
 * Reply to GetVerifyCode, carrying only the ResponseBase fields.
 */
namespace QuickTransferLibV2.Protocol
{
    public class GetVerifyCode_Response : ResponseBase
    {
    }
}
