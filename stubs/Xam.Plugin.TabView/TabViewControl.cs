// Stands in for Xam.Plugin.TabView: TabViewControl shows a row of tab headers and, below it, the content of the
// selected TabItem; tapping a header selects that tab and raises PositionChanged.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Xam.Plugin.TabView
{
    public class PositionChangedEventArgs : EventArgs
    {
        public int NewPosition { get; set; }
        public int OldPosition { get; set; }
    }

    public class TabItem : BindableObject
    {
        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(TabItem));
        public static readonly BindableProperty HeaderTextColorProperty = BindableProperty.Create(nameof(HeaderTextColor), typeof(Color), typeof(TabItem), Color.Default);
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(TabItem));

        public string HeaderText { get => (string)GetValue(HeaderTextProperty); set => SetValue(HeaderTextProperty, value); }
        public Color HeaderTextColor { get => (Color)GetValue(HeaderTextColorProperty); set => SetValue(HeaderTextColorProperty, value); }
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
    }

    public class TabViewControl : ContentView
    {
        public static readonly BindableProperty ContentHeightProperty = BindableProperty.Create(nameof(ContentHeight), typeof(double), typeof(TabViewControl), -1d);
        public static readonly BindableProperty HeaderBackgroundColorProperty = BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(TabViewControl), Color.Default);
        public static readonly BindableProperty HeaderSelectionUnderlineColorProperty = BindableProperty.Create(nameof(HeaderSelectionUnderlineColor), typeof(Color), typeof(TabViewControl), Color.Default);
        public static readonly BindableProperty HeaderSelectionUnderlineThicknessProperty = BindableProperty.Create(nameof(HeaderSelectionUnderlineThickness), typeof(double), typeof(TabViewControl), 1d);

        readonly StackLayout headers = new StackLayout { Orientation = StackOrientation.Horizontal };
        readonly ContentView body = new ContentView();
        int position = -1;

        public TabViewControl()
        {
            headers.SetBinding(BackgroundColorProperty, new Binding(nameof(HeaderBackgroundColor), source: this));
            ItemSource.CollectionChanged += OnItemsChanged;
            Content = new StackLayout { Spacing = 0, Children = { headers, body } };
        }

        public event EventHandler<PositionChangedEventArgs> PositionChanged;

        public ObservableCollection<TabItem> ItemSource { get; } = new ObservableCollection<TabItem>();
        public double ContentHeight { get => (double)GetValue(ContentHeightProperty); set => SetValue(ContentHeightProperty, value); }
        public Color HeaderBackgroundColor { get => (Color)GetValue(HeaderBackgroundColorProperty); set => SetValue(HeaderBackgroundColorProperty, value); }
        public Color HeaderSelectionUnderlineColor { get => (Color)GetValue(HeaderSelectionUnderlineColorProperty); set => SetValue(HeaderSelectionUnderlineColorProperty, value); }
        public double HeaderSelectionUnderlineThickness { get => (double)GetValue(HeaderSelectionUnderlineThicknessProperty); set => SetValue(HeaderSelectionUnderlineThicknessProperty, value); }

        public void SetPosition(int position, bool initialRun = false)
        {
            if (position < 0 || position >= ItemSource.Count)
                return;
            var oldPosition = this.position;
            this.position = position;
            body.Content = ItemSource[position].Content;
            if (!initialRun && oldPosition != position)
                PositionChanged?.Invoke(this, new PositionChangedEventArgs { NewPosition = position, OldPosition = oldPosition });
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            headers.Children.Clear();
            foreach (var item in ItemSource)
            {
                var header = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center, BindingContext = item };
                header.SetBinding(Label.TextProperty, nameof(TabItem.HeaderText));
                header.SetBinding(Label.TextColorProperty, nameof(TabItem.HeaderTextColor));
                header.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SetPosition(ItemSource.IndexOf(item))) });
                headers.Children.Add(header);
            }
            if (position < 0 && ItemSource.Any())
                SetPosition(0, true);
        }
    }
}
