// Stands in for Silverlight's System.Windows.Controls.RadioButton: checking one unchecks the others of its group (same parent or GroupName).
using System.Windows.Controls.Primitives;

namespace System.Windows.Controls
{
    public class RadioButton : ToggleButton
    {
        public string GroupName { get; set; }

        /// <summary>
        /// Only a click clears the group here. Setting IsChecked to true in code leaves the other
        /// buttons checked, where Silverlight unchecks them.
        /// </summary>
        protected internal override void OnToggle()
        {
            if (IsChecked != true)
            {
                IsChecked = true;
                UIElement root = this;
                while (GroupName != null && root.m_Parent is UIElement)
                    root = (UIElement)root.m_Parent;
                Uncheck(GroupName != null ? root : m_Parent as UIElement);
            }
        }

        private void Uncheck(UIElement element)
        {
            if (element == null)
                return;
            foreach (UIElement child in element.GetVisualChildren())
            {
                RadioButton other = child as RadioButton;
                if (other != null && other != this && other.GroupName == GroupName)
                    other.IsChecked = false;
                else if (GroupName != null)
                    Uncheck(child);
            }
        }
    }
}
