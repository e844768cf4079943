// Stands in for Renren's photo upload: recorded under QT_SOCIAL/Renren as N.<ext> (the photo) and N.txt (the caption).
using System;
using System.IO;
using System.IO.IsolatedStorage;

namespace RenRenSDKHelper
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
                string folder = Path.Combine(Environment.GetEnvironmentVariable("QT_SOCIAL") ?? Path.Combine(Path.GetTempPath(), "QT_SOCIAL"), "Renren");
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
