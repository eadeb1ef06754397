/*
 * Keeps a row of tab views inside one horizontal StackLayout and makes sure only one tab is active
 * at a time. Tabs enter the row from two sources: changes to the TabItems collection, or a rebuild
 * from TabItemsSource through the data template. In both cases a tab's click is wired to
 * ItemOnItemClicked, which turns the tapped child into an index. Every selection goes through
 * SetPosition, including one made by assigning SelectedIndex from outside. SetPosition activates
 * the new tab, scrolls to it, deactivates the old tab, updates SelectedIndex and currentIndex
 * together and raises PositionChanged.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Controls.Bases;

namespace BelreNo.Pages.Product.Views
{
    [ContentProperty(nameof(TabItems))]
    public class SubcategoryTabView : BaseScrollView,IDisposable
    {
        private readonly StackLayout layoutStripContainer;
        /// <summary>
        /// Last position SetPosition applied, with -1 meaning none. It is compared before any work
        /// so that reselecting the same tab, or the re-entrant call caused by setting
        /// SelectedIndex, stops early.
        /// </summary>
        private int currentIndex = -1;
        public event EventHandler<SelectedPositionChangedEventArgs> PositionChanged;
        
        public ObservableCollection<SubcategoryTabViewItem> TabItems { get; set; }
        
        /// <summary>
        /// Any new source value rebuilds the whole strip from scratch through UpdateTabItemsSource.
        /// </summary>
        public static readonly BindableProperty TabItemsSourceProperty = BindableProperty.Create(
            nameof(TabItemsSource),
            typeof(IList),
            declaringType: typeof(SubcategoryTabView),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnTabItemsSourcePropertyChanged);
        
        public IList TabItemsSource
        {
            get => (IList)GetValue(TabItemsSourceProperty);
            set => SetValue(TabItemsSourceProperty, value);
        }

        private static void OnTabItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SubcategoryTabView)?.UpdateTabItemsSource();
        }

        public static readonly BindableProperty TabViewItemDataTemplateProperty = BindableProperty.Create(
            nameof(TabViewItemDataTemplate),
            typeof(DataTemplate),
            declaringType: typeof(SubcategoryTabView));

        public DataTemplate TabViewItemDataTemplate
        {
            get => (DataTemplate)GetValue(TabViewItemDataTemplateProperty);
            set => SetValue(TabViewItemDataTemplateProperty, value);
        }

        /// <summary>
        /// Its change callback calls SetPosition, so assigning this property from a binding selects
        /// that tab in the strip.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex),
            typeof(int),
            declaringType: typeof(SubcategoryTabView),
            defaultValue: -1,
            propertyChanged:OnSelectedIndexPropertyChanged);

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
            
        }

        private static void OnSelectedIndexPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as SubcategoryTabView)?.SetPosition((int)newValue);
        }

        public SubcategoryTabView()
        {
            // BatchBegin and BatchCommit group the scroll view setup so it is applied as one
            // batch.
            BatchBegin();
            HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
            Orientation = ScrollOrientation.Horizontal;
            VerticalOptions = LayoutOptions.StartAndExpand;
            TabItems = new ObservableCollection<SubcategoryTabViewItem>();
            layoutStripContainer = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10
            };
            Content = layoutStripContainer;
            BatchCommit();
            TabItems.CollectionChanged += OnTabItemsCollectionChanged;
        }

        /// <summary>
        /// Removals run before additions, so a replaced item is unwired and removed before its
        /// replacement is added. The closing SetPosition() with the default 0 selects the first tab
        /// once the strip has children and nothing is selected yet.
        /// </summary>
        private void OnTabItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // collection is cleared
                foreach (var child in layoutStripContainer.Children)
                {
                    if (child is SubcategoryTabViewItem tab) tab.OnItemClicked -= ItemOnItemClicked;
                }
                layoutStripContainer.Children.Clear();
                SelectedIndex = currentIndex = -1;
            }

            if (e.OldItems != null)
            {
                // items are removed
                foreach (SubcategoryTabViewItem item in e.OldItems)
                {
                    item.OnItemClicked -= ItemOnItemClicked;
                    layoutStripContainer.Children.Remove(item);
                }
            }

            if (e.NewItems != null)
            {
                // items are added
                foreach (SubcategoryTabViewItem item in e.NewItems)
                {
                    item.OnItemClicked += ItemOnItemClicked;
                    layoutStripContainer.Children.Add(item);
                }
            }
            SetPosition();
        }

        private void ItemOnItemClicked(object sender, TappedEventArgs e)
        {
            // IndexOf returns -1 when the sender is not a child of the row, and SetPosition
            // ignores that value.
            var selectedPosition = layoutStripContainer.Children.IndexOf(sender as SubcategoryTabViewItem);
            SetPosition(selectedPosition);
        }

        /// <summary>
        /// With the default of 0, a call with no argument selects the first tab. That call does
        /// nothing if the first tab is already current or the row is empty.
        /// </summary>
        internal void SetPosition(int selectedPosition = 0)
        {
            //this method is called when initializing,if Children count is 0,set the position will be an invalid position
            if (
                layoutStripContainer.Children == null
                ||
                selectedPosition < 0
                ||
                selectedPosition >= layoutStripContainer.Children.Count)
            {
                return;
            }
            //if selected the same index,no need to execute further
            if (currentIndex == selectedPosition)
            {
                return;
            }
            //set current tab active
            (layoutStripContainer.Children[selectedPosition] as SubcategoryTabViewItem)?.SetActive();
            
            //scroll to view
            ScrollToAsync(layoutStripContainer.Children[selectedPosition] as VisualElement, ScrollToPosition.MakeVisible, true);
            
            //set current tab selected index
            if (currentIndex > -1 && currentIndex < layoutStripContainer.Children.Count)
            {
                // set last Selected Index tab to inactive
                (layoutStripContainer.Children[currentIndex] as SubcategoryTabViewItem)?.SetInactive();
            }
            // The chained assignment sets currentIndex first and then SelectedIndex. For example,
            // choosing tab 2 sets currentIndex to 2, then the SelectedIndex callback calls
            // SetPosition(2), which returns at the same-index check. currentIndex was read just
            // above while it still held the previous tab.
            SelectedIndex = currentIndex = selectedPosition;
            // The event sender is the selected tab view itself, and the event arguments carry its
            // index.
            PositionChanged?.Invoke(layoutStripContainer.Children[selectedPosition], new SelectedPositionChangedEventArgs(SelectedIndex));
        }

        private void UpdateTabItemsSource()
        {
            ClearTabStrip();
            // Resetting both values to -1 lets the first template-built tab be selected
            // automatically. The SetPosition(-1) raised by the property callback returns at the
            // range check.
            SelectedIndex = currentIndex = -1;
            // When TabItemsSource is null, the comparison with a null count is false, so no tabs
            // are built.
            for (int i = 0; i < TabItemsSource?.Count; i++)
            {
                AddTabViewItemFromTemplate(TabItemsSource[i]);
            }
        }

        private void AddTabViewItemFromTemplate(object item)
        {
            // A DataTemplateSelector chooses the template for each item, and otherwise the single
            // template is used for every item. With no template set, a NullReferenceException is
            // thrown.
            View tabViewItem = (TabViewItemDataTemplate is DataTemplateSelector selector) ? (View)selector.SelectTemplate(item, this).CreateContent() : (View)TabViewItemDataTemplate?.CreateContent() ?? throw new NullReferenceException();
            tabViewItem.BindingContext = item;
            // Only SubcategoryTabViewItem views get the click handler. Other views are shown in
            // the row but cannot be tapped to select.
            if (tabViewItem is SubcategoryTabViewItem constraintView)
            {
                constraintView.OnItemClicked += ItemOnItemClicked;
            }
            layoutStripContainer.Children.Add(tabViewItem);
            // Only the first add changes the selection, to index 0. Later adds find currentIndex
            // already 0 and return.
            SetPosition();
        }

        private void ClearTabStrip()
        {
            foreach (SubcategoryTabViewItem item in TabItems)
            {
                item.OnItemClicked -= ItemOnItemClicked;
                layoutStripContainer.Children.Remove(item);
            }
            
            // Clear removes any children that did not come from TabItems, such as tabs built from
            // the template.
            if(layoutStripContainer.Children.Count>0)layoutStripContainer.Children.Clear();
        }

        public void Dispose()
        {
            // Only the TabItems collection subscription is removed here.
            TabItems.CollectionChanged -= OnTabItemsCollectionChanged;
        }
    }
}
