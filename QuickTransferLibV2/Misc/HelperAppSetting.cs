/*
 * Thin typed wrapper over the application's isolated storage settings dictionary. Saves persist at
 * once, and loads fall back to a caller-given default when the key is absent.
 */
using System.IO.IsolatedStorage;

namespace QuickTransferLibV2.Misc
{
    /// <summary>
    /// Values kept in the phone's application settings.
    /// </summary>
    public static class HelperAppSetting
    {
        public static void SaveSetting<T>(string key, T value)
        {
            IsolatedStorageSettings.ApplicationSettings[key] = value;
            // Saving on every call writes the settings store each time a value changes.
            IsolatedStorageSettings.ApplicationSettings.Save();
        }

        public static T LoadSetting<T>(string key, T defaultValue = default(T))
        {
            T value;
            return IsolatedStorageSettings.ApplicationSettings.TryGetValue<T>(key, out value) ? value : defaultValue;
        }
    }
}
