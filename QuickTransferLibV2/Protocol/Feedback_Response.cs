/*
 * Reply to Feedback, carrying only the ResponseBase fields.
 */
namespace QuickTransferLibV2.Protocol
{
    public class Feedback_Response : ResponseBase
    {
    }
}
