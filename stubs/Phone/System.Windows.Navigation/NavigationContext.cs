// Stands in for Silverlight's System.Windows.Navigation.NavigationContext.
using System.Collections.Generic;

namespace System.Windows.Navigation
{
    public sealed class NavigationContext
    {
        internal NavigationContext(IDictionary<string, string> queryString)
        {
            QueryString = queryString;
        }

        public IDictionary<string, string> QueryString { get; private set; }
    }
}
