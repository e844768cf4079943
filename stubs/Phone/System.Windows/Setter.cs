// Stands in for Silverlight's System.Windows.Setter (Property is kept as the property's name).
namespace System.Windows
{
    public class Setter : DependencyObject
    {
        public Setter()
        {
        }

        public Setter(string property, object value)
        {
            Property = property;
            Value = value;
        }

        public string Property { get; set; }
        public object Value { get; set; }
    }
}
