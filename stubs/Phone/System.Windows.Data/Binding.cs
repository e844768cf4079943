// Stands in for Silverlight's System.Windows.Data.Binding.
namespace System.Windows.Data
{
    public class Binding
    {
        public Binding()
        {
        }

        public Binding(string path)
        {
            Path = new PropertyPath(path);
        }

        public PropertyPath Path { get; set; }
        /// <summary>
        /// Defaults to 0 here, not Silverlight's OneWay.
        /// </summary>
        public BindingMode Mode { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
    }
}
