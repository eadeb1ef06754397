/*
 * One tab of a tab strip: its Title with a line under it while it is the active tab. A tap raises
 * OnItemClicked; the strip then makes it active with SetActive and the previous one inactive with
 * SetInactive.
 */
using System;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class TabViewItem : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(TabViewItem), null,
            propertyChanged: (bindable, oldValue, newValue) => ((TabViewItem)bindable).labelTitle.Text = (string)newValue);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public event EventHandler<TappedEventArgs> OnItemClicked;

        readonly Label labelTitle;
        readonly BoxView lineActive;

        public TabViewItem()
        {
            labelTitle = new Label { HorizontalTextAlignment = TextAlignment.Center, Margin = new Thickness(10, 10, 10, 5) };
            lineActive = new BoxView { HeightRequest = 2, Color = Color.FromHex("#FF6400"), IsVisible = false };
            Content = new StackLayout { Spacing = 0, Children = { labelTitle, lineActive } };

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += (sender, e) => OnItemClicked?.Invoke(this, new TappedEventArgs(BindingContext));
            GestureRecognizers.Add(tapGesture);
        }

        public void SetActive()
        {
            labelTitle.FontAttributes = FontAttributes.Bold;
            lineActive.IsVisible = true;
        }

        public void SetInactive()
        {
            labelTitle.FontAttributes = FontAttributes.None;
            lineActive.IsVisible = false;
        }
    }
}
