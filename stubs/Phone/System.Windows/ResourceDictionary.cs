// Stands in for Silverlight's System.Windows.ResourceDictionary (keyed by x:Key or x:Name); lookups fall back to the phone theme.
using System.Collections.Generic;

namespace System.Windows
{
    /// <summary>
    /// Unlike Silverlight's ResourceDictionary, which implements IDictionary with Count, Contains,
    /// Remove, Keys and MergedDictionaries, this one offers only the indexer and Add, plus an
    /// internal TryGet.
    /// </summary>
    public class ResourceDictionary : DependencyObject
    {
        #region Fields
        private readonly Dictionary<object, object> m_Items = new Dictionary<object, object>();
        #endregion

        #region Properties
        public object this[object key]
        {
            get
            {
                object value;
                if (m_Items.TryGetValue(key, out value))
                    return value;
                if (this == (Application.Current != null ? Application.Current.Resources : null))
                    return PhoneTheme.Get(key as string);
                return null;
            }
            set { m_Items[key] = value; }
        }
        #endregion

        #region Methods
        public void Add(object key, object value)
        {
            m_Items.Add(key, value);
        }

        internal bool TryGet(object key, out object value)
        {
            return m_Items.TryGetValue(key, out value);
        }
        #endregion
    }
}
