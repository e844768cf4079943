// Stands in for Sina Weibo's upload: the post is recorded under QT_SOCIAL/Sina as N.<ext> (the picture) and N.txt (the text).
using System;
using System.IO;
using System.IO.IsolatedStorage;

namespace WeiboSdk.Infrastructure
{
    internal static class PostRecorder
    {
        internal static bool Record(string picturePath, string text)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (String.IsNullOrEmpty(picturePath) || !store.FileExists(picturePath))
                {
                    return false;
                }
                string folder = Path.Combine(Environment.GetEnvironmentVariable("QT_SOCIAL") ?? Path.Combine(Path.GetTempPath(), "QT_SOCIAL"), "Sina");
                Directory.CreateDirectory(folder);
                string name = Path.Combine(folder, (Directory.GetFiles(folder, "*.txt").Length + 1).ToString());
                using (Stream source = store.OpenFile(picturePath, FileMode.Open, FileAccess.Read))
                using (Stream target = File.Create(name + Path.GetExtension(picturePath)))
                {
                    source.CopyTo(target);
                }
                File.WriteAllText(name + ".txt", text ?? "");
            }
            return true;
        }
    }
}
