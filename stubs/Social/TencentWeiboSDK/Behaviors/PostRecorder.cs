// Stands in for Tencent Weibo's upload: the post is recorded under QT_SOCIAL/Tencent as N.jpg (the picture) and N.txt (the text).
using System;
using System.IO;

namespace TencentWeiboSDK.Behaviors
{
    internal static class PostRecorder
    {
        internal static void Record(byte[] jpeg, string text)
        {
            string folder = Path.Combine(Environment.GetEnvironmentVariable("QT_SOCIAL") ?? Path.Combine(Path.GetTempPath(), "QT_SOCIAL"), "Tencent");
            Directory.CreateDirectory(folder);
            string name = Path.Combine(folder, (Directory.GetFiles(folder, "*.txt").Length + 1).ToString());
            File.WriteAllBytes(name + ".jpg", jpeg);
            File.WriteAllText(name + ".txt", text ?? "");
        }
    }
}
