// Stands in for Silverlight's System.Windows.Data.BindingExpression: pushes source values (INotifyPropertyChanged) into the target
// property; TwoWay bindings write back when the control changes the value.
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace System.Windows.Data
{
    public class BindingExpression
    {
        #region Fields
        private readonly FrameworkElement m_Target;
        private readonly PropertyInfo m_Info;
        private readonly Binding m_Binding;
        private INotifyPropertyChanged m_Watched;
        private bool m_Updating;
        #endregion

        private BindingExpression(FrameworkElement target, PropertyInfo info, Binding binding)
        {
            m_Target = target;
            m_Info = info;
            m_Binding = binding;
        }

        #region Properties
        internal object DataItem { get; private set; }

        #endregion

        #region Methods
        internal static BindingExpression Attach(FrameworkElement target, PropertyInfo info, Binding binding)
        {
            BindingExpression b = new BindingExpression(target, info, binding);
            if (target.m_Bindings == null)
                target.m_Bindings = new System.Collections.Generic.List<BindingExpression>();
            target.m_Bindings.RemoveAll(x => x.m_Info.Name == b.m_Info.Name);
            target.m_Bindings.Add(b);
            b.Refresh();
            return b;
        }

        internal void Refresh()
        {
            object source = m_Target.DataContext;
            if (m_Watched != null)
                m_Watched.PropertyChanged -= OnSourceChanged;
            DataItem = source;
            string path = m_Binding.Path == null ? "" : m_Binding.Path.Path;
            // Only the object that owns the last step is watched, so a change to an earlier step
            // of a dotted path does not refresh. Silverlight listens along the whole path.
            object owner = path.Contains(".") ? GetPath(source, path.Substring(0, path.LastIndexOf('.'))) : source;
            m_Watched = m_Binding.Mode == BindingMode.OneTime ? null : owner as INotifyPropertyChanged;
            if (m_Watched != null)
                m_Watched.PropertyChanged += OnSourceChanged;
            object value = source == null ? null : GetPath(source, path);
            if (m_Binding.Converter != null && source != null)
                value = m_Binding.Converter.Convert(value, m_Info.PropertyType, m_Binding.ConverterParameter, CultureInfo.CurrentCulture);
            m_Updating = true;
            try
            {
                object converted = Markup.XamlLoader.ConvertValue(value, m_Info.PropertyType);
                m_Info.SetValue(m_Target, converted);
            }
            catch (Exception)
            {
            }
            finally
            {
                m_Updating = false;
            }
        }

        private void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            string path = m_Binding.Path == null ? "" : m_Binding.Path.Path;
            string last = path.Substring(path.LastIndexOf('.') + 1);
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == last)
                Refresh();
        }

        public void UpdateSource()
        {
            if (m_Updating || DataItem == null || m_Binding.Path == null || m_Binding.Path.Path.Length == 0)
                return;
            string path = m_Binding.Path.Path;
            object owner = path.Contains(".") ? GetPath(DataItem, path.Substring(0, path.LastIndexOf('.'))) : DataItem;
            PropertyInfo p = owner == null ? null : owner.GetType().GetProperty(path.Substring(path.LastIndexOf('.') + 1));
            if (p == null || !p.CanWrite)
                return;
            object value = m_Info.GetValue(m_Target);
            if (m_Binding.Converter != null)
                value = m_Binding.Converter.ConvertBack(value, p.PropertyType, m_Binding.ConverterParameter, CultureInfo.CurrentCulture);
            m_Updating = true;
            try
            {
                p.SetValue(owner, Markup.XamlLoader.ConvertValue(value, p.PropertyType));
            }
            finally
            {
                m_Updating = false;
            }
        }

        internal void TargetChanged(string property)
        {
            // Any change of a TwoWay target writes back at once. Silverlight's TextBox.Text waits
            // for focus loss by default.
            if (m_Binding.Mode == BindingMode.TwoWay && property == m_Info.Name)
                UpdateSource();
        }

        public static object GetPath(object source, string path)
        {
            foreach (string part in path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Each step is looked up only as a public instance property. Indexers and attached
                // steps such as (Grid.Row) are not resolved as Silverlight resolves them.
                PropertyInfo p = source == null ? null : source.GetType().GetProperty(part.Trim('(', ')'), BindingFlags.Public | BindingFlags.Instance);
                source = p == null ? null : p.GetValue(source);
            }
            return source;
        }
        #endregion
    }
}
