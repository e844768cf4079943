// Stands in for the phone's Microsoft.Phone.Shell.ApplicationBarMenuItem.
using System;

namespace Microsoft.Phone.Shell
{
    public class ApplicationBarMenuItem
    {
        public ApplicationBarMenuItem()
        {
        }

        public ApplicationBarMenuItem(string text)
        {
            Text = text;
        }

        public bool IsEnabled { get; set; } = true;
        public string Text { get; set; }
        public event EventHandler Click;

        /// <summary>
        /// Raises Click even when IsEnabled is false.
        /// </summary>
        public void PerformClick()
        {
            if (Click != null)
                Click(this, EventArgs.Empty);
        }
    }
}
