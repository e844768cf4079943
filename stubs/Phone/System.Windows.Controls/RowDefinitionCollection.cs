// Stands in for Silverlight's System.Windows.Controls.RowDefinitionCollection.
using System.Collections.ObjectModel;

namespace System.Windows.Controls
{
    public class RowDefinitionCollection : Collection<RowDefinition>
    {
    }
}
