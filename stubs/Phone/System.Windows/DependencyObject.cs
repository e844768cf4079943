// Stands in for Silverlight's System.Windows.DependencyObject: the value store behind bindable, animated and attached properties.
using System.Collections.Generic;
using System.Windows.Threading;

namespace System.Windows
{
    public class DependencyObject
    {
        #region Fields
        private Dictionary<DependencyProperty, object> m_Values;
        #endregion

        #region Properties
        public Dispatcher Dispatcher
        {
            get { return Dispatcher.Current; }
        }
        #endregion

        #region Methods
        public bool CheckAccess()
        {
            // Always true here, on any thread, whereas Silverlight's DependencyObject returns
            // false off its UI thread.
            return true;
        }

        public object GetValue(DependencyProperty dp)
        {
            object value;
            if (m_Values != null && m_Values.TryGetValue(dp, out value))
                return value;
            return dp.DefaultValue;
        }

        public object ReadLocalValue(DependencyProperty dp)
        {
            object value;
            return m_Values != null && m_Values.TryGetValue(dp, out value) ? value : DependencyProperty.UnsetValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            object old = GetValue(dp);
            if (m_Values == null)
                m_Values = new Dictionary<DependencyProperty, object>();
            // Any value is stored with no thread or type check, where Silverlight throws for a
            // call from another thread or a value of the wrong type.
            m_Values[dp] = value;
            if (!Equals(old, value))
                dp.OnChanged(this, old, value);
        }

        public void ClearValue(DependencyProperty dp)
        {
            object old = GetValue(dp);
            if (m_Values != null && m_Values.Remove(dp) && !Equals(old, dp.DefaultValue))
                dp.OnChanged(this, old, dp.DefaultValue);
        }
        #endregion
    }
}
