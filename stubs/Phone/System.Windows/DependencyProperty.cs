// Stands in for Silverlight's System.Windows.DependencyProperty: a registered property key with default and change callback.
namespace System.Windows
{
    public class DependencyProperty
    {
        #region Fields
        public static readonly object UnsetValue = new object();
        private object m_Default;
        #endregion

        #region Properties
        public string Name { get; private set; }
        public Type PropertyType { get; private set; }
        public Type OwnerType { get; private set; }
        public bool IsAttached { get; private set; }
        /// <summary>
        /// Internal here: this stub has no public GetMetadata as Silverlight's DependencyProperty
        /// does, and one metadata serves every owner type.
        /// </summary>
        internal PropertyMetadata Metadata { get; private set; }
        internal object DefaultValue
        {
            get { return m_Default; }
        }
        #endregion

        #region Methods
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            return Create(name, propertyType, ownerType, typeMetadata, false);
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return Create(name, propertyType, ownerType, defaultMetadata, true);
        }

        private static DependencyProperty Create(string name, Type propertyType, Type ownerType, PropertyMetadata metadata, bool attached)
        {
            DependencyProperty dp = new DependencyProperty { Name = name, PropertyType = propertyType, OwnerType = ownerType, Metadata = metadata, IsAttached = attached };
            dp.m_Default = metadata != null && metadata.DefaultValue != UnsetValue ? metadata.DefaultValue
                : (propertyType.IsValueType && Nullable.GetUnderlyingType(propertyType) == null ? Activator.CreateInstance(propertyType) : null);
            return dp;
        }

        internal void OnChanged(DependencyObject d, object oldValue, object newValue)
        {
            if (Metadata != null && Metadata.PropertyChangedCallback != null)
                Metadata.PropertyChangedCallback(d, new DependencyPropertyChangedEventArgs(this, oldValue, newValue));
        }
        #endregion
    }
}
