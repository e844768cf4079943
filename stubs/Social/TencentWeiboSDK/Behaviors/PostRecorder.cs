// Stands in for Tencent Weibo's upload: the post is recorded under QT_SOCIAL/Tencent as N.jpg (the picture) and N.txt (the text).
using SocialStandIns;

namespace TencentWeiboSDK.Behaviors
{
    internal static class PostRecorder
    {
        internal static void Record(byte[] jpeg, string text)
        {
            SocialPost.Record("Tencent", jpeg, ".jpg", text);
        }
    }
}
