// Stands in for Silverlight's System.Windows.FrameworkElement: names, DataContext inheritance, bindings, resources and styles.
using System.Collections.Generic;
using System.Windows.Data;

namespace System.Windows
{
    public class FrameworkElement : UIElement
    {
        #region Fields
        public static readonly DependencyProperty DataContextProperty = DependencyProperty.Register("DataContext", typeof(object), typeof(FrameworkElement), new PropertyMetadata(null, OnDataContextChanged));
        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty HeightProperty = DependencyProperty.Register("Height", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));
        internal Dictionary<string, object> m_NameScope;
        internal List<BindingExpression> m_Bindings;
        private ResourceDictionary m_Resources;
        private Style m_Style;
        internal bool m_IsLoaded;
        #endregion

        #region Properties
        public string Name { get; set; }
        public object Tag { get; set; }

        public object DataContext
        {
            get
            {
                for (FrameworkElement e = this; e != null; e = e.m_Parent as FrameworkElement)
                {
                    object value = e.ReadLocalValue(DataContextProperty);
                    if (value != DependencyProperty.UnsetValue)
                        return value;
                }
                return null;
            }
            set { SetValue(DataContextProperty, value); }
        }

        public DependencyObject Parent
        {
            get { return m_Parent; }
        }

        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        public double Height
        {
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        public double MaxHeight { get; set; } = double.PositiveInfinity;

        public double ActualWidth
        {
            // No layout runs here, so unlike Silverlight the actual size is the set Width, or else
            // NaturalSize, never an arranged size.
            get { return double.IsNaN(Width) ? NaturalSize().Width : Width; }
        }

        public double ActualHeight
        {
            get { return double.IsNaN(Height) ? NaturalSize().Height : Height; }
        }

        /// <summary>
        /// Margin, alignments, Name and MaxHeight are plain properties here, with no dependency
        /// properties to bind or style as in Silverlight.
        /// </summary>
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Stretch;
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Stretch;

        public ResourceDictionary Resources
        {
            get { return m_Resources ?? (m_Resources = new ResourceDictionary()); }
            set { m_Resources = value; }
        }

        internal bool HasResources
        {
            get { return m_Resources != null; }
        }

        public Style Style
        {
            get { return m_Style; }
            set
            {
                m_Style = value;
                if (value != null)
                    value.ApplyTo(this);
            }
        }
        #endregion

        #region Events
        public event RoutedEventHandler Loaded;
        #endregion

        #region Methods
        internal virtual Size NaturalSize()
        {
            return new Size();
        }

        public object FindName(string name)
        {
            for (FrameworkElement e = this; e != null; e = e.m_Parent as FrameworkElement)
            {
                object found;
                if (e.m_NameScope != null && e.m_NameScope.TryGetValue(name, out found))
                    return found;
            }
            // When no name scope up the parent chain holds the name, this also searches the whole
            // visual subtree by Name, which Silverlight's FindName does not do.
            return FindInTree(this, name);
        }

        private static object FindInTree(UIElement element, string name)
        {
            foreach (UIElement child in element.GetVisualChildren())
            {
                FrameworkElement fe = child as FrameworkElement;
                object found;
                if (fe != null && (fe.Name == name ? (found = fe) != null : fe.m_NameScope != null && fe.m_NameScope.TryGetValue(name, out found)))
                    return found;
                found = FindInTree(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static void OnDataContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((FrameworkElement)d).RefreshBindings();
        }

        internal void RefreshBindings()
        {
            if (m_Bindings != null)
            {
                foreach (BindingExpression b in m_Bindings.ToArray())
                    b.Refresh();
            }
            foreach (UIElement child in GetVisualChildren())
            {
                FrameworkElement fe = child as FrameworkElement;
                if (fe != null && fe.ReadLocalValue(DataContextProperty) == DependencyProperty.UnsetValue)
                    fe.RefreshBindings();
                else if (fe == null)
                    RefreshChildren(child);
            }
        }

        private static void RefreshChildren(UIElement element)
        {
            foreach (UIElement child in element.GetVisualChildren())
            {
                FrameworkElement fe = child as FrameworkElement;
                if (fe != null)
                    fe.RefreshBindings();
            }
        }

        internal void UpdateSources(string property)
        {
            if (m_Bindings != null)
            {
                foreach (BindingExpression b in m_Bindings.ToArray())
                    b.TargetChanged(property);
            }
        }

        internal void OnAttached()
        {
            RefreshBindings();
            FrameworkElement parent = m_Parent as FrameworkElement;
            if (parent != null && parent.m_IsLoaded)
                RaiseLoaded();
        }

        internal void RaiseLoaded()
        {
            if (m_IsLoaded)
                return;
            m_IsLoaded = true;
            foreach (UIElement child in GetVisualChildren())
            {
                FrameworkElement fe = child as FrameworkElement;
                if (fe != null)
                    fe.RaiseLoaded();
            }
            if (Loaded != null)
            {
                Loaded(this, new RoutedEventArgs { OriginalSource = this });
            }
            OnLoaded();
        }

        internal virtual void OnLoaded()
        {
        }

        /// <summary>
        /// Clears the loaded flag down the tree but raises no Unloaded event, which Silverlight's
        /// FrameworkElement has.
        /// </summary>
        internal void Unload()
        {
            m_IsLoaded = false;
            foreach (UIElement child in GetVisualChildren())
            {
                FrameworkElement fe = child as FrameworkElement;
                if (fe != null)
                    fe.Unload();
            }
        }
        #endregion
    }
}
