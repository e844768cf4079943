// Stands in for Silverlight's System.Windows.Deployment: Deployment.Current.Dispatcher.
namespace System.Windows
{
    public class Deployment : DependencyObject
    {
        #region Fields
        private static readonly Deployment s_Current = new Deployment();
        #endregion

        public static Deployment Current
        {
            get { return s_Current; }
        }
    }
}
