// Stands in for Xamarin.CustomControls.WrapRepeaterView: a grid of one tile per item, MaxColumns to a row,
// each tile made from ItemTemplate (a ViewCell gives its View).
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Xamarin.CustomControls
{
    public class WrapRepeaterView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(WrapRepeaterView),
            propertyChanged: OnItemsSourceChanged);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(WrapRepeaterView),
            propertyChanged: (bindable, oldValue, newValue) => ((WrapRepeaterView)bindable).Fill());
        public static readonly BindableProperty MaxColumnsProperty = BindableProperty.Create(nameof(MaxColumns), typeof(int), typeof(WrapRepeaterView), 2,
            propertyChanged: (bindable, oldValue, newValue) => ((WrapRepeaterView)bindable).Fill());
        public static readonly BindableProperty TileHeightProperty = BindableProperty.Create(nameof(TileHeight), typeof(double), typeof(WrapRepeaterView), 100d,
            propertyChanged: (bindable, oldValue, newValue) => ((WrapRepeaterView)bindable).Fill());

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public int MaxColumns { get => (int)GetValue(MaxColumnsProperty); set => SetValue(MaxColumnsProperty, value); }
        public double TileHeight { get => (double)GetValue(TileHeightProperty); set => SetValue(TileHeightProperty, value); }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var repeater = (WrapRepeaterView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= repeater.OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += repeater.OnItemsChanged;
            repeater.Fill();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Fill();

        void Fill()
        {
            Children.Clear();
            RowDefinitions.Clear();
            ColumnDefinitions.Clear();
            if (ItemsSource == null || ItemTemplate == null || MaxColumns < 1)
                return;
            for (var column = 0; column < MaxColumns; column++)
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var index = 0;
            foreach (var item in ItemsSource)
            {
                var content = ItemTemplate.CreateContent();
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                if (index % MaxColumns == 0)
                    RowDefinitions.Add(new RowDefinition { Height = TileHeight });
                Children.Add(view, index % MaxColumns, index / MaxColumns);
                index++;
            }
        }
    }
}
