// Stands in for Silverlight's System.Windows.Style: its setters are applied when the style is set.
using System.Collections.Generic;
using System.Windows.Markup;

namespace System.Windows
{
    /// <summary>
    /// This stub has no BasedOn, unlike Silverlight's Style, so a chain of inherited setters is
    /// never applied.
    /// </summary>
    [ContentProperty("Setters")]
    public class Style : DependencyObject
    {
        public Style()
        {
        }

        public Style(Type targetType)
        {
            TargetType = targetType;
        }

        public Type TargetType { get; set; }
        public List<Setter> Setters { get; } = new List<Setter>();

        internal void ApplyTo(FrameworkElement element)
        {
            foreach (Setter setter in Setters)
            {
                if (setter.Property != null)
                    Markup.XamlLoader.SetMember(element, setter.Property, setter.Value);
            }
        }
    }
}
