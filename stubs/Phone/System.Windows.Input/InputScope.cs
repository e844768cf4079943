// Stands in for Silverlight's System.Windows.Input.InputScope (XAML "TelephoneNumber", "Number", ...).
using System.Collections.Generic;

namespace System.Windows.Input
{
    public class InputScope
    {
        public List<InputScopeName> Names { get; } = new List<InputScopeName>();

        public override string ToString()
        {
            return Names.Count == 0 ? "" : Names[0].NameValue.ToString();
        }
    }
}
