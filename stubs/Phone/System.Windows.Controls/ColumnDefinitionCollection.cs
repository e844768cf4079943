// Stands in for Silverlight's System.Windows.Controls.ColumnDefinitionCollection.
using System.Collections.ObjectModel;

namespace System.Windows.Controls
{
    public class ColumnDefinitionCollection : Collection<ColumnDefinition>
    {
    }
}
