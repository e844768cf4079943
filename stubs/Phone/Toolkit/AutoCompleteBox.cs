// Stand-in for the toolkit's Microsoft.Phone.Controls.AutoCompleteBox: Text with TextChanged and the items matching it (Suggestions; picking one sets SelectedItem and Text).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Microsoft.Phone.Controls
{
    public class AutoCompleteBox : Control
    {
        #region Fields

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(AutoCompleteBox), new PropertyMetadata("", OnTextChanged));
        private object m_SelectedItem;

        #endregion

        #region Properties

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value ?? ""); }
        }

        public IEnumerable ItemsSource { get; set; }

        public AutoCompleteFilterPredicate<object> ItemFilter { get; set; }

        public AutoCompleteFilterMode FilterMode { get; set; } = AutoCompleteFilterMode.StartsWith;

        /// <summary>
        /// Stored but never read in this stub, so populating is never delayed; the toolkit waits
        /// this many milliseconds after typing before it filters.
        /// </summary>
        public int MinimumPopulateDelay { get; set; }

        /// <summary>
        /// Stored but never read here; in the toolkit it picks the on-screen keyboard layout.
        /// </summary>
        public InputScope InputScope { get; set; }

        public object SelectedItem
        {
            get { return m_SelectedItem; }
            set
            {
                m_SelectedItem = value;
                if (value != null)
                {
                    Text = value.ToString();
                }
            }
        }

        public IList<object> Suggestions
        {
            get
            {
                string search = Text;
                if (ItemsSource == null || search.Length == 0)
                {
                    return new List<object>();
                }
                // Matches are worked out again on each read; this stub has no drop-down and raises
                // no Populating or Populated events, which the toolkit raises as it fills its
                // list.
                return ItemsSource.Cast<object>().Where(item => Matches(search, item)).ToList();
            }
        }

        #endregion

        #region Events

        public event RoutedEventHandler TextChanged;

        #endregion

        #region Methods

        private bool Matches(string search, object item)
        {
            string text = item == null ? "" : item.ToString();
            switch (FilterMode)
            {
                case AutoCompleteFilterMode.None:
                    return true;
                case AutoCompleteFilterMode.StartsWith:
                    return text.StartsWith(search, StringComparison.CurrentCultureIgnoreCase);
                case AutoCompleteFilterMode.StartsWithCaseSensitive:
                    return text.StartsWith(search, StringComparison.CurrentCulture);
                case AutoCompleteFilterMode.Contains:
                    return text.IndexOf(search, StringComparison.CurrentCultureIgnoreCase) >= 0;
                case AutoCompleteFilterMode.ContainsCaseSensitive:
                    return text.IndexOf(search, StringComparison.CurrentCulture) >= 0;
                default:
                    return ItemFilter == null || ItemFilter(search, item);
            }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AutoCompleteBox box = (AutoCompleteBox)d;
            RoutedEventHandler handler = box.TextChanged;
            if (handler != null)
            {
                handler(box, new RoutedEventArgs { OriginalSource = box });
            }
        }

        #endregion
    }
}
