using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace QuickTransferLibV2.Misc
{
    public static class HelperUIElement
    {
        /// <summary>
        /// Set while the picture viewer is shown, so new-message notices can stay quiet.
        /// </summary>
        public static bool IsOnReceivePage;

        /// <summary>
        /// The first descendant of type T (depth first), or null.
        /// </summary>
        public static T GetVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            List<T> children = GetVisualChildCollection<T>(parent);
            return children.Count > 0 ? children[0] : null;
        }

        /// <summary>
        /// Every descendant of type T, depth first; empty for a null parent.
        /// </summary>
        public static List<T> GetVisualChildCollection<T>(DependencyObject parent) where T : DependencyObject
        {
            List<T> result = new List<T>();
            AddVisualChildren(parent, result);
            return result;
        }

        private static void AddVisualChildren<T>(DependencyObject parent, List<T> result) where T : DependencyObject
        {
            if (parent == null)
            {
                return;
            }
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                {
                    result.Add((T)child);
                }
                AddVisualChildren(child, result);
            }
        }
    }
}
