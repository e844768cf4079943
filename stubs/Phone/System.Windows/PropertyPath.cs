// Stands in for Silverlight's System.Windows.PropertyPath.
namespace System.Windows
{
    public class PropertyPath
    {
        /// <summary>
        /// pathParameters are ignored, unlike Silverlight.
        /// </summary>
        public PropertyPath(string path, params object[] pathParameters)
        {
            Path = path ?? "";
        }

        public string Path { get; private set; }

        public override string ToString()
        {
            return Path;
        }
    }
}
