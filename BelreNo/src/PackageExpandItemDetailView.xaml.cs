/*
 * Shows a title and info text with a thin separator whose visibility follows the bindable ShowLine
 * flag, applied at construction and on each later change.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PackageExpandItemDetailView : ContentView
    {
		public static readonly BindableProperty ShowLoneProperty = BindableProperty.Create("ShowLine", typeof(bool), typeof(PackageExpandItemDetailView), false,
			propertyChanged: (bindable, oldValue, newValue) =>
			{
				var view = (PackageExpandItemDetailView)bindable;
				// Skips the update if the separator is not yet assigned; the constructor then
				// applies the stored value itself.
				if (view.subProfileLineSeparator != null)
					view.subProfileLineSeparator.IsVisible = (bool)newValue;
			});

		public bool ShowLine
		{
			get { return ((bool)GetValue(ShowLoneProperty)); }
			set { SetValue(ShowLoneProperty, value); }
		}

		public PackageExpandItemDetailView()
        {
            InitializeComponent();
			subProfileLineSeparator.BackgroundColor = Constant.DARK_PROFILE_LINE_COLOR;
			// Half a unit tall, so the separator draws as a hairline divider.
			subProfileLineSeparator.HeightRequest = 0.5;
			subProfileLineSeparator.IsVisible = ShowLine;
        }

        public void Init(string title, string info)
        {
            TitleControl.Text = title;
            InfoControl.Text = info;
        }
    }
}
