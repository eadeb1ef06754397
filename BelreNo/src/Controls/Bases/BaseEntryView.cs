/*
 * Entry of the themed search bar. Focusing it runs FocusedCommand. The other properties name the
 * theme resources, the component style and the left icon view for the platform renderer; they are
 * kept here and not drawn.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace BelreNo.Controls.Bases
{
    public class BaseEntryView : Entry
    {
        public static readonly BindableProperty FocusedCommandProperty = BindableProperty.Create(nameof(FocusedCommand), typeof(ICommand), typeof(BaseEntryView), null);

        public ICommand FocusedCommand
        {
            get => (ICommand)GetValue(FocusedCommandProperty);
            set => SetValue(FocusedCommandProperty, value);
        }

        public static readonly BindableProperty BorderlessProperty = BindableProperty.Create(nameof(Borderless), typeof(bool), typeof(BaseEntryView), false);

        public bool Borderless
        {
            get => (bool)GetValue(BorderlessProperty);
            set => SetValue(BorderlessProperty, value);
        }

        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(BaseEntryView), 0d);

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public static readonly BindableProperty ComponentNameProperty = BindableProperty.Create(nameof(ComponentName), typeof(string), typeof(BaseEntryView), null);

        public string ComponentName
        {
            get => (string)GetValue(ComponentNameProperty);
            set => SetValue(ComponentNameProperty, value);
        }

        public static readonly BindableProperty ObbeTixBackgroundResourceProperty = BindableProperty.Create(nameof(ObbeTixBackgroundResource), typeof(string), typeof(BaseEntryView), null);

        public string ObbeTixBackgroundResource
        {
            get => (string)GetValue(ObbeTixBackgroundResourceProperty);
            set => SetValue(ObbeTixBackgroundResourceProperty, value);
        }

        public static readonly BindableProperty ObbeTixPlaceholderResourceProperty = BindableProperty.Create(nameof(ObbeTixPlaceholderResource), typeof(string), typeof(BaseEntryView), null);

        public string ObbeTixPlaceholderResource
        {
            get => (string)GetValue(ObbeTixPlaceholderResourceProperty);
            set => SetValue(ObbeTixPlaceholderResourceProperty, value);
        }

        public static readonly BindableProperty ObbeTixTextColorResourceProperty = BindableProperty.Create(nameof(ObbeTixTextColorResource), typeof(string), typeof(BaseEntryView), null);

        public string ObbeTixTextColorResource
        {
            get => (string)GetValue(ObbeTixTextColorResourceProperty);
            set => SetValue(ObbeTixTextColorResourceProperty, value);
        }

        public static readonly BindableProperty ObbeTixEntryResourceProperty = BindableProperty.Create(nameof(ObbeTixEntryResource), typeof(string), typeof(BaseEntryView), null);

        public string ObbeTixEntryResource
        {
            get => (string)GetValue(ObbeTixEntryResourceProperty);
            set => SetValue(ObbeTixEntryResourceProperty, value);
        }

        public static readonly BindableProperty LeftIconComponentProperty = BindableProperty.Create(nameof(LeftIconComponent), typeof(View), typeof(BaseEntryView), null);

        public View LeftIconComponent
        {
            get => (View)GetValue(LeftIconComponentProperty);
            set => SetValue(LeftIconComponentProperty, value);
        }

        public BaseEntryView()
        {
            Focused += (sender, e) =>
            {
                if (FocusedCommand?.CanExecute(null) == true) FocusedCommand.Execute(null);
            };
        }
    }
}
