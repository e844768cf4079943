// Stands in for the social networks' servers: a post is recorded under QT_SOCIAL/<network> as N.<ext> (the picture) and N.txt (the text).
using System;
using System.IO;
using System.IO.IsolatedStorage;

namespace SocialStandIns
{
    internal static class SocialPost
    {
        /// <summary>
        /// Records the post with the picture at an isolated-store path; false when there is no picture there.
        /// </summary>
        internal static bool RecordFile(string network, string picturePath, string text)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (String.IsNullOrEmpty(picturePath) || !store.FileExists(picturePath))
                {
                    return false;
                }
                using (Stream source = store.OpenFile(picturePath, FileMode.Open, FileAccess.Read))
                using (MemoryStream picture = new MemoryStream())
                {
                    source.CopyTo(picture);
                    Record(network, picture.ToArray(), Path.GetExtension(picturePath), text);
                }
            }
            return true;
        }

        internal static void Record(string network, byte[] picture, string extension, string text)
        {
            string folder = Path.Combine(Environment.GetEnvironmentVariable("QT_SOCIAL") ?? Path.Combine(Path.GetTempPath(), "QT_SOCIAL"), network);
            Directory.CreateDirectory(folder);
            string name = Path.Combine(folder, (Directory.GetFiles(folder, "*.txt").Length + 1).ToString());
            File.WriteAllBytes(name + extension, picture);
            File.WriteAllText(name + ".txt", text ?? "");
        }
    }
}
