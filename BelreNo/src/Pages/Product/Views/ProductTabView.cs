/*
 * Builds a horizontally scrolling strip whose tabs sit in one row of a single grid, one column
 * each. Adding or removing items in TabItems updates the grid and hooks each item's tap event. A
 * tap, a collection change or a new SelectedIndex value all lead to SetPosition. SetPosition
 * activates the chosen tab, scrolls it into view, dims the one selected before, stores the index
 * and raises PositionChanged.
 */
using System;
using System.Collections.ObjectModel;
using BelreNo.Controls.Bases;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BelreNo.Pages.Product.Views
{
    /// <summary>
    /// Child elements declared in XAML go into TabItems, so they reach the grid through the
    /// collection-changed handler.
    /// </summary>
    [ContentProperty(nameof(TabItems))]
    public class ProductTabView : BaseScrollView, IDisposable
    {
        /// <summary>
        /// The default of -1 means no tab is selected yet.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(ProductTabView), -1,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (bindable is ProductTabView productTabView && newValue is int value)
                    {
                        productTabView.SetPosition(value);
                    }
                });

        /// <summary>
        /// A child's index in this grid is the tab's position used by SetPosition and the tap
        /// handler.
        /// </summary>
        private readonly Grid gridItemContainer;

        /// <summary>
        /// The tab currently shown as active; -1 when none is.
        /// </summary>
        private int shownIndex = -1;

        public event EventHandler<SelectedPositionChangedEventArgs> PositionChanged;

        public ObservableCollection<ProductTabViewItem> TabItems { get; set; }

        public int SelectedIndex
        {
            get => ((int) GetValue(SelectedIndexProperty));
            set => SetValue(SelectedIndexProperty, value);
        }

        public ProductTabView()
        {
            // The batch groups the property changes below, so layout is not redone for each one.
            BatchBegin();
            HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
            Orientation = ScrollOrientation.Horizontal;
            VerticalOptions = LayoutOptions.StartAndExpand;

            TabItems = new ObservableCollection<ProductTabViewItem>();

            gridItemContainer = new Grid
            {
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            Content = gridItemContainer;
            BatchCommit();
            TabItems.CollectionChanged += OnTabItemsCollectionChanged;
        }

        private void OnTabItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                foreach (var child in gridItemContainer.Children)
                {
                    if (child is ProductTabViewItem tab)
                    {
                        tab.OnItemClicked -= ItemOnItemClicked;
                    }
                }

                gridItemContainer.Children.Clear();
                SelectedIndex = shownIndex = -1;
            }

            if (e.OldItems != null)
            {
                foreach (ProductTabViewItem item in e.OldItems)
                {
                    item.OnItemClicked -= ItemOnItemClicked;
                    gridItemContainer.Children.Remove(item);
                }
            }

            if (e.NewItems != null)
            {
                foreach (ProductTabViewItem item in e.NewItems)
                {
                    item.OnItemClicked += ItemOnItemClicked;
                    // Each new item goes in row 0, in the column given by NewStartingIndex.
                    gridItemContainer.Children.Add(item, e.NewStartingIndex, 0);
                }
            }

            // On the first add, SelectedIndex is -1, so tab 0 is activated and SelectedIndex
            // becomes 0. Later changes keep the selected index and return at the equality check.
            SetPosition(SelectedIndex < 0 ? 0 : SelectedIndex);
        }

        private void ItemOnItemClicked(object sender, TappedEventArgs e)
        {
            var position = gridItemContainer.Children.IndexOf(sender as ProductTabViewItem);

            SetPosition(position);
        }

        internal void SetPosition (int selectedPosition = 0)
        {

            if (gridItemContainer.Children == null || selectedPosition < 0 || selectedPosition >= gridItemContainer.Children.Count)
            {
                return;
            }

            // This check also ends re-entry: assigning SelectedIndex below fires the property
            // callback, which calls here again with the index already shown.
            if (shownIndex == selectedPosition)
            {
                return;
            }

            (gridItemContainer.Children[selectedPosition] as ProductTabViewItem)?.SetActive();
            // The animated scroll is not awaited, so the steps below run before it finishes.
            ScrollToAsync(gridItemContainer.Children[selectedPosition], ScrollToPosition.MakeVisible, true);



            // The range check skips -1 and any index past the current children.
            if (shownIndex > -1 && shownIndex < gridItemContainer.Children.Count)
            {
                (gridItemContainer.Children[shownIndex] as ProductTabViewItem)?.SetInactive();
            }

            shownIndex = selectedPosition;
            SelectedIndex = selectedPosition;

            PositionChanged?.Invoke(this, new SelectedPositionChangedEventArgs(SelectedIndex));
        }

        public void Dispose()
        {
            // Only the collection handler is detached here. The items keep their tap
            // subscriptions.
            TabItems.CollectionChanged -= OnTabItemsCollectionChanged;
        }


    }
}
