/*
 * Scrolling list laid out in one row or column (ListOrientation) that repeats ItemTemplate for each
 * item of ItemsSource. Tapping an item sets SelectedItem and raises SelectedItemChanged.
 */
using System;
using System.Collections;
using Xamarin.Forms;

namespace BelreNo
{
    public class HVScrollGridView : ScrollView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(HVScrollGridView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((HVScrollGridView)bindable).CreateItems());

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(HVScrollGridView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((HVScrollGridView)bindable).CreateItems());

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(HVScrollGridView), null, BindingMode.TwoWay);

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public StackOrientation ListOrientation
        {
            get => layoutItems.Orientation;
            set
            {
                layoutItems.Orientation = value;
                Orientation = value == StackOrientation.Horizontal ? ScrollOrientation.Horizontal : ScrollOrientation.Vertical;
            }
        }

        public event EventHandler SelectedItemChanged;

        readonly StackLayout layoutItems;

        public HVScrollGridView()
        {
            Content = layoutItems = new StackLayout();
        }

        void CreateItems()
        {
            layoutItems.Children.Clear();
            if (ItemsSource == null || ItemTemplate == null) return;
            foreach (var item in ItemsSource)
            {
                var content = ItemTemplate.CreateContent();
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += (sender, e) =>
                {
                    SelectedItem = item;
                    SelectedItemChanged?.Invoke(this, EventArgs.Empty);
                };
                view.GestureRecognizers.Add(tapGesture);
                layoutItems.Children.Add(view);
            }
        }
    }
}
