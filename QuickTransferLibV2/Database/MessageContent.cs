using System;
using System.Linq;
using QuickTransferLibV2.Protocol;

namespace QuickTransferLibV2.Database
{
    /// <summary>
    /// One sent (SendOrReceive true) or received picture message. PhoneNumber is the other party,
    /// or the receivers separated by commas for a group send.
    /// </summary>
    public class MessageContent
    {
        public int AutoId { get; set; }
        public string PhoneNumber { get; set; }
        public MessageStatus CurrentStatus { get; set; }
        public string ImageURL { get; set; }
        public string ImagePath { get; set; }
        public string ThumbPath { get; set; }
        public uint SendIndex { get; set; }
        public long ImageId { get; set; }
        public string TextMessage { get; set; }
        public bool IsGroupSender { get; set; }
        public bool SendOrReceive { get; set; }
        public DateTime SendTime { get; set; }

        /// <summary>
        /// The outgoing record for a PreSendImage answer, waiting for its upload; null without receivers.
        /// </summary>
        public static MessageContent CreateMessageSendCollection(PreSendImage_Response respContent, uint sendIndex, string imagePath, string textMessage)
        {
            if (respContent == null || respContent.receiverInfo == null || !respContent.receiverInfo.Any())
            {
                return null;
            }
            return new MessageContent
            {
                PhoneNumber = string.Join(",", respContent.receiverInfo.Select(v => v._phoneNumber)),
                IsGroupSender = respContent.receiverInfo.Count() > 1,
                CurrentStatus = MessageStatus.MESSAGE_NOSEND,
                ImageURL = respContent._uploadURL,
                ImageId = respContent._imageId,
                ImagePath = imagePath,
                ThumbPath = imagePath,
                SendIndex = sendIndex,
                TextMessage = textMessage,
                SendOrReceive = true,
                SendTime = DateTime.Now
            };
        }
    }
}
