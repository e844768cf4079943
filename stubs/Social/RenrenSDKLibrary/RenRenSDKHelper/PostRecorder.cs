// Stands in for Renren's photo upload: recorded under QT_SOCIAL/Renren as N.<ext> (the photo) and N.txt (the caption).
using SocialStandIns;

namespace RenRenSDKHelper
{
    internal static class PostRecorder
    {
        internal static bool Record(string picturePath, string text)
        {
            return SocialPost.RecordFile("Renren", picturePath, text);
        }
    }
}
