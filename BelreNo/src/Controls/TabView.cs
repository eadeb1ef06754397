/*
 * Tab strip with the content of the selected tab under it. Tabs come from AddMenu (a title and the
 * view to show for it) or from TabItemsSource / Items through TabItemTemplate / ItemTemplate.
 * Tapping a tab, SelectIndex or setting SelectedIndex selects it: the tab turns active, its view
 * (if it has one) replaces the content, and SelectedPositionChanged and OnPositionChanged are
 * raised. CurrentPosition keeps the last position chosen by a tap or SelectIndex across ClearTab;
 * AddMenu shows the first tab (or the one added as selected) without changing it. Views written
 * inside the TabView in XAML stay under the strip. The menu button is shown once OnMenuClicked has
 * a handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelreNo.Controls.Bases;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class TabView : StackLayout
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(TabView), -1, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (!((TabView)bindable).selecting) ((TabView)bindable).SelectIndex((int)newValue);
            });

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public static readonly BindableProperty TabItemsSourceProperty = BindableProperty.Create(nameof(TabItemsSource), typeof(IList), typeof(TabView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((TabView)bindable).LoadTabs((IList)newValue));

        public IList TabItemsSource
        {
            get => (IList)GetValue(TabItemsSourceProperty);
            set => SetValue(TabItemsSourceProperty, value);
        }

        public static readonly BindableProperty ItemsProperty = BindableProperty.Create(nameof(Items), typeof(IList), typeof(TabView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((TabView)bindable).LoadTabs((IList)newValue));

        public IList Items
        {
            get => (IList)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        public static readonly BindableProperty TabItemTemplateProperty = BindableProperty.Create(nameof(TabItemTemplate), typeof(DataTemplate), typeof(TabView), null);

        public DataTemplate TabItemTemplate
        {
            get => (DataTemplate)GetValue(TabItemTemplateProperty);
            set => SetValue(TabItemTemplateProperty, value);
        }

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(TabView), null);

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public event EventHandler<SelectedPositionChangedEventArgs> SelectedPositionChanged;
        public event EventHandler<SelectedPositionChangedEventArgs> OnPositionChanged;

        EventHandler onMenuClicked;
        public event EventHandler OnMenuClicked
        {
            add { onMenuClicked += value; buttonMenu.IsVisible = true; }
            remove { onMenuClicked -= value; }
        }

        public int CurrentPosition { get; private set; }

        readonly StackLayout layoutTabs;
        readonly ContentView layoutContent;
        readonly BaseImage buttonMenu;
        readonly List<View> tabContents = new List<View>();
        int currentIndex = -1;
        bool selecting;

        public TabView()
        {
            Spacing = 0;
            layoutTabs = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
            buttonMenu = new BaseImage { Source = "ic_more", WidthRequest = 25, IsVisible = false, VerticalOptions = LayoutOptions.Center };
            buttonMenu.Clicked += (sender, e) => onMenuClicked?.Invoke(this, EventArgs.Empty);
            var scrollTabs = new ScrollView { Orientation = ScrollOrientation.Horizontal, HorizontalScrollBarVisibility = ScrollBarVisibility.Never, HorizontalOptions = LayoutOptions.FillAndExpand, Content = layoutTabs };
            layoutContent = new ContentView { VerticalOptions = LayoutOptions.FillAndExpand, IsVisible = false };
            Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { scrollTabs, buttonMenu } });
            Children.Add(layoutContent);
        }

        public void AddMenu(string title, View view, bool isSelected)
        {
            AddTab(new TabViewItem { Title = title }, view);
            layoutContent.IsVisible = true;
            if (isSelected || currentIndex < 0)
            {
                Select(layoutTabs.Children.Count - 1);
            }
        }

        public void ClearTab()
        {
            layoutTabs.Children.Clear();
            tabContents.Clear();
            layoutContent.Content = null;
            currentIndex = -1;
        }

        public void SelectIndex(int index)
        {
            if (index >= 0 && index < layoutTabs.Children.Count)
            {
                CurrentPosition = index;
                Select(index);
            }
        }

        void Select(int index)
        {
            if (index == currentIndex)
            {
                return;
            }
            (currentIndex >= 0 ? layoutTabs.Children[currentIndex] as TabViewItem : null)?.SetInactive();
            (layoutTabs.Children[index] as TabViewItem)?.SetActive();
            if (tabContents[index] != null)
            {
                layoutContent.Content = tabContents[index];
            }
            currentIndex = index;
            selecting = true;
            SelectedIndex = index;
            selecting = false;

            var args = new SelectedPositionChangedEventArgs(index);
            SelectedPositionChanged?.Invoke(this, args);
            OnPositionChanged?.Invoke(this, args);
        }

        void AddTab(View tab, View content)
        {
            if (tab is TabViewItem tabViewItem)
            {
                tabViewItem.OnItemClicked += (sender, e) => SelectIndex(layoutTabs.Children.IndexOf(tabViewItem));
            }
            layoutTabs.Children.Add(tab);
            tabContents.Add(content);
        }

        void LoadTabs(IList items)
        {
            var selectedIndex = SelectedIndex;
            ClearTab();
            var template = TabItemTemplate ?? ItemTemplate;
            foreach (var item in items ?? new object[0])
            {
                var tab = template?.CreateContent() as View ?? new TabViewItem { Title = item?.ToString() };
                tab.BindingContext = item;
                AddTab(tab, null);
            }
            SelectIndex(selectedIndex >= 0 && selectedIndex < layoutTabs.Children.Count ? selectedIndex : 0);
        }
    }
}
