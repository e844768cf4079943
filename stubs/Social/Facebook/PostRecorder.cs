// Stands in for Facebook's photo upload: recorded under QT_SOCIAL/Facebook as N.<ext> (the photo) and N.txt (the message).
using System;
using System.IO;

namespace Facebook
{
    internal static class PostRecorder
    {
        internal static void Record(byte[] picture, string fileName, string text)
        {
            string folder = Path.Combine(Environment.GetEnvironmentVariable("QT_SOCIAL") ?? Path.Combine(Path.GetTempPath(), "QT_SOCIAL"), "Facebook");
            Directory.CreateDirectory(folder);
            string name = Path.Combine(folder, (Directory.GetFiles(folder, "*.txt").Length + 1).ToString());
            File.WriteAllBytes(name + Path.GetExtension(fileName ?? ""), picture);
            File.WriteAllText(name + ".txt", text ?? "");
        }
    }
}
