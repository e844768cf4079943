/*
 * Provides device-level values. One is the application version, read from the app manifest with
 * the assembly version as fallback. The other is a persistent per-install id stored as text in the
 * isolated store.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Resources;
using System.Xml.Linq;

namespace QuickTransferLibV2.Misc
{
    public static class HelperDevice
    {
        private const string DEVICE_GUID_FILE = "/Config/DeviceGUID.txt";

        /// <summary>
        /// The Version of the app's manifest (Properties/WMAppManifest.xml), else the app assembly's version.
        /// </summary>
        public static string GetApplicationVersion()
        {
            StreamResourceInfo info = Application.GetResourceStream(new Uri("/Properties/WMAppManifest.xml", UriKind.Relative));
            if (info != null)
            {
                // Matching on the local name only finds the App element whatever XML namespace the
                // manifest uses. The first such element in document order wins.
                XElement app = XDocument.Load(info.Stream).Root.DescendantsAndSelf().FirstOrDefault(v => v.Name.LocalName == "App");
                if (app != null && app.Attribute("Version") != null)
                {
                    return app.Attribute("Version").Value;
                }
            }
            Assembly assembly = Application.Current != null ? Application.Current.GetType().Assembly : Assembly.GetEntryAssembly();
            return assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// This phone's id: made once and kept in the isolated store.
        /// </summary>
        public static string GetDeviceGUID()
        {
            // The lock makes a concurrent first call wait, so only one id is generated and saved.
            lock (DEVICE_GUID_FILE)
            {
                string strGuid = HelperFile.LoadTextFile(DEVICE_GUID_FILE);
                if (string.IsNullOrEmpty(strGuid))
                {
                    // Format "N" gives 32 hex digits without hyphens. LogonProcedure decrypts
                    // stored passwords with this id, so replacing it leaves those passwords
                    // undecryptable.
                    strGuid = Guid.NewGuid().ToString("N");
                    HelperFile.SaveTextFile(DEVICE_GUID_FILE, strGuid);
                }
                return strGuid;
            }
        }
    }
}
