// Tests of the phone stand-in's core: the runtime XAML reader (names, events, bindings, templates, theme resources) and storyboards.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Tests
{
    public class PhoneTests
    {
        public class Model : INotifyPropertyChanged
        {
            private string m_Title;

            public string Title
            {
                get { return m_Title; }
                set
                {
                    m_Title = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Title"));
                    }
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
        }

        public class Root : UserControl
        {
            public int Clicks;

            private void OnClick(object sender, RoutedEventArgs e)
            {
                Clicks++;
            }
        }

        private const string Xaml = @"<UserControl xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
    xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' FontSize='{StaticResource PhoneFontSizeNormal}'>
  <UserControl.Resources>
    <Storyboard x:Name='fade'>
      <DoubleAnimation Storyboard.TargetName='title' Storyboard.TargetProperty='(UIElement.Opacity)' From='0' To='1' Duration='0:0:0.1'/>
    </Storyboard>
  </UserControl.Resources>
  <Grid x:Name='LayoutRoot' Background='#FF102030'>
    <Grid.RowDefinitions><RowDefinition Height='Auto'/><RowDefinition Height='2*'/></Grid.RowDefinitions>
    <TextBlock x:Name='title' Text='{Binding Title}' Margin='0,0,12,0' Style='{StaticResource PhoneTextTitle1Style}'/>
    <Button x:Name='ok' Grid.Row='1' Content='OK' Click='OnClick' Visibility='Collapsed'/>
    <ListBox x:Name='list'>
      <ListBox.ItemTemplate><DataTemplate><TextBlock x:Name='cell' Text='{Binding}'/></DataTemplate></ListBox.ItemTemplate>
    </ListBox>
  </Grid>
</UserControl>";

        private static Root Load()
        {
            return (Root)XamlLoader.Load(new Root(), new MemoryStream(Encoding.UTF8.GetBytes(Xaml)));
        }

        [Fact]
        public void XamlBuildsNamedTreeWithEventsAndBindings()
        {
            Root root = Load();
            Grid grid = (Grid)root.FindName("LayoutRoot");
            Button ok = (Button)root.FindName("ok");
            TextBlock title = (TextBlock)root.FindName("title");
            Assert.Same(grid, root.Content);
            Assert.Equal(GridUnitType.Star, grid.RowDefinitions[1].Height.GridUnitType);
            Assert.Equal(2, grid.RowDefinitions[1].Height.Value);
            Assert.Equal(0x10, ((SolidColorBrush)grid.Background).Color.R);
            Assert.Equal(1, Grid.GetRow(ok));
            Assert.Equal(Visibility.Collapsed, ok.Visibility);
            Assert.Equal(12, title.Margin.Right);
            Assert.Equal(72, title.FontSize);
            Assert.Equal(20, root.FontSize);

            ok.PerformClick();
            Assert.Equal(1, root.Clicks);

            Model model = new Model { Title = "first" };
            root.DataContext = model;
            Assert.Equal("first", title.Text);
            model.Title = "second";
            Assert.Equal("second", title.Text);

            ObservableCollection<string> items = new ObservableCollection<string> { "a", "b" };
            ListBox list = (ListBox)root.FindName("list");
            list.ItemsSource = items;
            items.Add("c");
            Assert.Equal(3, list.Items.Count);
            ListBoxItem third = (ListBoxItem)list.ItemContainerGenerator.ContainerFromIndex(2);
            Assert.Equal("c", ((TextBlock)third.FindName("cell")).Text);
        }

        [Fact]
        public void StoryboardAnimatesByTheDispatcherClock()
        {
            Root root = Load();
            Storyboard fade = (Storyboard)root.FindName("fade");
            TextBlock title = (TextBlock)root.FindName("title");
            bool completed = false;
            fade.Completed += (s, e) => completed = true;
            fade.Begin();
            Assert.Equal(0, title.Opacity);
            Dispatcher.Current.PumpFor(TimeSpan.FromMilliseconds(300));
            Assert.True(completed);
            Assert.Equal(1, title.Opacity);
            Assert.Equal(ClockState.Filling, fade.GetCurrentState());
        }
    }
}
