/*
 * File helpers over GlobalConfigInstance.m_IsolatedStorage: folder creation, text and JSON load
 * and save, and cache paths for server pictures keyed by a hash of the URL. It also resolves
 * relative server URLs against a base taken from the QT_SERVER environment variable.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using QuickTransferLibV2.Configs;

namespace QuickTransferLibV2.Misc
{
    /// <summary>
    /// Paths and small files in the isolated store.
    /// </summary>
    public static class HelperFile
    {
        private const string SHARE_IMAGE_FOLDER = "ShareImage";

        /// <summary>
        /// The cache path of a server picture: "/ShareImage/&lt;SHA1 of the URL&gt;.&lt;ext&gt;", or the same path without its leading '/'.
        /// </summary>
        public static string GetShareImagePath(string url, bool bFullPath)
        {
            CreateFolder(SHARE_IMAGE_FOLDER);
            // Hashing the URL gives a fixed-length, path-safe name and the same cache file for the
            // same URL. A null URL hashes like an empty one.
            byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(url ?? string.Empty));
            // Convert.ToHexString turns the 20-byte SHA-1 into 40 uppercase hex characters.
            string strPath = SHARE_IMAGE_FOLDER + "/" + Convert.ToHexString(hash) + GetFileExtension(url);
            return bFullPath ? "/" + strPath : strPath;
        }

        #region Library helpers
        internal static string GetFileExtension(string pathOrUrl)
        {
            // The query and fragment are cut off first, so "b.PNG?x=1" gives ".png". A name
            // without an extension gives ".jpg".
            string strPath = (pathOrUrl ?? string.Empty).Split('?', '#')[0];
            string strExt = Path.GetExtension(strPath);
            return string.IsNullOrEmpty(strExt) ? ".jpg" : strExt.ToLowerInvariant();
        }

        /// <summary>
        /// A server URL as given, or relative to QT_SERVER.
        /// </summary>
        internal static Uri GetServerUri(string url)
        {
            Uri uri = new Uri(url, UriKind.RelativeOrAbsolute);
            // An absolute URL is returned unchanged. A relative one is combined with QT_SERVER, or
            // with a fixed local default when that variable is unset.
            return uri.IsAbsoluteUri ? uri : new Uri(new Uri(Environment.GetEnvironmentVariable("QT_SERVER") ?? "http://127.0.0.1:8765/"), url);
        }

        internal static void CreateFolder(string folder)
        {
            if (!GlobalConfigInstance.m_IsolatedStorage.DirectoryExists(folder))
            {
                GlobalConfigInstance.m_IsolatedStorage.CreateDirectory(folder);
            }
        }

        internal static string LoadTextFile(string path)
        {
            if (!GlobalConfigInstance.m_IsolatedStorage.FileExists(path))
            {
                // A missing file gives null rather than an exception, and LoadJsonFile and
                // GetDeviceGUID treat that as no value.
                return null;
            }
            using (StreamReader reader = new StreamReader(GlobalConfigInstance.m_IsolatedStorage.OpenFile(path, FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                return reader.ReadToEnd();
            }
        }

        internal static void SaveTextFile(string path, string text)
        {
            // The parent folder is created first; for example, "/Config/DeviceGUID.txt" makes sure
            // "Config" exists. FileMode.Create then overwrites any earlier content.
            CreateFolder(Path.GetDirectoryName(path.TrimStart('/')));
            using (StreamWriter writer = new StreamWriter(GlobalConfigInstance.m_IsolatedStorage.OpenFile(path, FileMode.Create, FileAccess.Write)))
            {
                writer.Write(text);
            }
        }

        internal static T LoadJsonFile<T>(string path) where T : class
        {
            string text = LoadTextFile(path);
            return string.IsNullOrEmpty(text) ? null : JsonSerializer.Deserialize<T>(text);
        }

        internal static void SaveJsonFile<T>(string path, T value)
        {
            SaveTextFile(path, JsonSerializer.Serialize(value));
        }
        #endregion
    }
}
