/*
 * Base content view whose Title is a bindable property, stored through the Xamarin.Forms property
 * system.
 */
using Xamarin.Forms;

namespace BelreNo.Pages.BasePages
{
    public class BaseView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(BaseView));

        public string Title
        {
            // Returns null until set, since the property has no default value.
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        // The view's content as the views built in code set it.
        public View ContentLayout { get => Content; set => Content = value; }
    }
}
