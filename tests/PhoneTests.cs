// Tests of the phone stand-in's core: the XAML build (a first-commit view through its generated InitializeComponent) and storyboards.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using QuickTransferLibV2.Database;
using QuickTransferV2;

namespace Tests
{
    public class PhoneTests
    {
        private static T Find<T>(DependencyObject root) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(root, i);
                T found = child as T ?? Find<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        [Fact]
        public void FirstCommitXamlBuildsNamedTreeWithEventsAndBindings()
        {
            MessageList list = new MessageList();
            MultiselectList items = (MultiselectList)list.FindName("lstMessage");
            Assert.Same(list.Content, list.FindName("LayoutRoot"));
            list.AddMessageCollection(new ObservableCollection<MessageContent> { new MessageContent { AutoId = 7, TextMessage = "hi" } });
            list.LoadMoreItems();
            MessageItemContent item = (MessageItemContent)items.Items[0];
            MultiselectItem container = (MultiselectItem)items.ItemContainerGenerator.ContainerFromIndex(0);
            ToggleButton toggle = Find<ToggleButton>(container);
            Assert.True(toggle.IsChecked == true);
            item.IsPauseMessage = false;
            Assert.True(toggle.IsChecked == false);

            SelectionChangedEventArgs changed = null;
            list.OnSelectionChanged += (sender, e) => changed = e;
            container.IsSelected = true;
            Assert.Same(item, changed.AddedItems[0]);
            Assert.Same(item, list.SelectedItems[0]);
        }

        [Fact]
        public void StoryboardAnimatesByTheDispatcherClock()
        {
            ClubImagePage page = new ClubImagePage();
            Storyboard fade = (Storyboard)page.FindName("gridStoryboardIn");
            UIElement info = (UIElement)page.FindName("gridShareInfo");
            bool completed = false;
            fade.Completed += (s, e) => completed = true;
            fade.Begin();
            Assert.Equal(0, info.Opacity);
            Dispatcher.Current.PumpFor(TimeSpan.FromMilliseconds(500));
            Assert.True(completed);
            Assert.Equal(1, info.Opacity);
            Assert.Equal(ClockState.Filling, fade.GetCurrentState());
        }
    }
}
