// Stand-in for System.IO.IsolatedStorage.IsolatedStorageSettings: key/value settings kept as JSON (value type name + value) in the user's isolated store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace System.IO.IsolatedStorage
{
    /// <summary>
    /// Unlike the phone's class, this stub has no IDictionary members such as Count, Keys, Values
    /// or Clear.
    /// </summary>
    public sealed class IsolatedStorageSettings
    {
        #region Fields

        private const string FILE_NAME = "__ApplicationSettings";
        private static readonly object m_Lock = new object();
        private static IsolatedStorageSettings m_ApplicationSettings;
        private Dictionary<string, object> m_Settings = new Dictionary<string, object>();

        #endregion

        #region Constructor

        private IsolatedStorageSettings()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(FILE_NAME))
                {
                    return;
                }
                using (Stream stream = store.OpenFile(FILE_NAME, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    JsonObject root = JsonNode.Parse(stream).AsObject();
                    foreach (KeyValuePair<string, JsonNode> item in root)
                    {
                        string typeName = (string)item.Value["Type"];
                        Type type = typeName.Length == 0 ? null : Type.GetType(typeName);
                        if (type != null || typeName.Length == 0)
                        {
                            m_Settings[item.Key] = type == null ? null : item.Value["Value"].Deserialize(type);
                        }
                    }
                }
            }
        }

        #endregion

        #region Properties

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                lock (m_Lock)
                {
                    return m_ApplicationSettings ?? (m_ApplicationSettings = new IsolatedStorageSettings());
                }
            }
        }

        public object this[string key]
        {
            get { return m_Settings[key]; }
            set { m_Settings[key] = value; }
        }

        #endregion

        #region Methods

        public void Add(string key, object value)
        {
            m_Settings.Add(key, value);
        }

        public bool Contains(string key)
        {
            return m_Settings.ContainsKey(key);
        }

        public bool Remove(string key)
        {
            return m_Settings.Remove(key);
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            object item;
            if (m_Settings.TryGetValue(key, out item) && item is T)
            {
                value = (T)item;
                return true;
            }
            value = default(T);
            return false;
        }

        /// <summary>
        /// Settings reach the store only when this is called; the phone's class also saves them by
        /// itself when the application closes, which this stub never does.
        /// </summary>
        public void Save()
        {
            JsonObject root = new JsonObject();
            foreach (KeyValuePair<string, object> item in m_Settings)
            {
                Type type = item.Value == null ? null : item.Value.GetType();
                root[item.Key] = new JsonObject { ["Type"] = type == null ? "" : type.FullName + ", " + type.Assembly.GetName().Name, ["Value"] = type == null ? null : JsonSerializer.SerializeToNode(item.Value, type) };
            }
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (Stream stream = store.OpenFile(FILE_NAME, FileMode.Create, FileAccess.Write, FileShare.None))
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
            {
                root.WriteTo(writer);
            }
        }

        #endregion
    }
}
