/*
 * Sends the user's text as _feedback to Feedback, the name derived from this class; the reply has
 * only base fields.
 */
namespace QuickTransferLibV2.Protocol
{
    public class FeedbackProtocol : ProtocolBase<Feedback_Response>
    {
        #region Constructor
        public FeedbackProtocol(string certigierID, string feedback, ProtocolCallback<Feedback_Response> callback)
            : base(certigierID, callback)
        {
            m_Request["_feedback"] = feedback;
        }
        #endregion
    }
}
