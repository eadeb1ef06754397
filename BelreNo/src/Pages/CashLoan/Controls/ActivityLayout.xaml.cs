/*
 * Places the view given in MainView into an inner host, with a spinner overlay and a tappable
 * message panel stacked above it in one grid cell; the overlays take their visibility, text and
 * command from the inherited binding context.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.CashLoan.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ActivityLayout : ContentView
	{
        #region Binding
        public static readonly BindableProperty MainViewProperty = BindableProperty.Create(nameof(MainView),
            typeof(View),
            typeof(ActivityLayout),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                try
                {
                    // Only a non-null View is copied in, so setting MainView to null leaves the
                    // previous content shown.
                    if (bindable is ActivityLayout container && newValue is View view)
                    {
                        container.contentView.Content = view;
                    }
                }
                catch (Exception e) { Utils.Helpers.MessageHelper.Console(e); }
            },
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        public View MainView
        {
            get => (View)GetValue(MainViewProperty);
            set => SetValue(MainViewProperty, value);
        }
        #endregion
        public ActivityLayout()
		{
			InitializeComponent();
		}
	}
}
