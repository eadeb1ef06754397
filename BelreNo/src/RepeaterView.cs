/*
 * Stack that repeats ItemTemplate for each item of ItemsSource (through Forms' BindableLayout). A
 * template may also be a ViewCell; its View is then used.
 */
using System.Collections;
using Xamarin.Forms;

namespace BelreNo
{
    public class RepeaterView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null,
            propertyChanged: (bindable, oldValue, newValue) => BindableLayout.SetItemsSource(bindable, (IEnumerable)newValue));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null,
            propertyChanged: (bindable, oldValue, newValue) => BindableLayout.SetItemTemplate(bindable, ViewTemplate((DataTemplate)newValue)));

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        static DataTemplate ViewTemplate(DataTemplate template)
        {
            return template == null ? null : new DataTemplate(() =>
            {
                var content = template.CreateContent();
                return content is ViewCell cell ? cell.View : content;
            });
        }
    }
}
