// Stands in for Sina Weibo's upload: the post is recorded under QT_SOCIAL/Sina as N.<ext> (the picture) and N.txt (the text).
using SocialStandIns;

namespace WeiboSdk.Infrastructure
{
    internal static class PostRecorder
    {
        internal static bool Record(string picturePath, string text)
        {
            return SocialPost.RecordFile("Sina", picturePath, text);
        }
    }
}
