/*
 * Shows a caller-supplied view in the bottom layer of a single-cell grid, with the XAML's loading
 * spinner and tappable message panel layered above it. Setting MainView places that view into
 * contentView through the bindable property's change callback, while the overlays bind to the
 * inherited BindingContext.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.MenuPage.Frontliners.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FrontlinerActivityLayout : ContentView
	{
		#region BindableProperty
		public static readonly BindableProperty MainViewProperty = BindableProperty.Create(nameof(MainView),
																							typeof(View),
																							typeof(FrontlinerActivityLayout),
																							propertyChanged: (bindable, oldValue, newValue) =>
																							{
																								try
																								{
																									var frontlinerActivityLayout = bindable as FrontlinerActivityLayout;
																									if (frontlinerActivityLayout is FrontlinerActivityLayout)
																									{
																										// A null or non-View value skips the assignment, so
																										// the previously shown content stays in place.
																										if (newValue is View xView)
																										{
																											frontlinerActivityLayout.contentView.Content = xView;
																										}
																									}
																								}
																								catch (Exception e)
																								{
																									// Failures are logged, not rethrown, so a bad
																									// assignment never escapes the property setter.
																									BelreNo.Utils.Helpers.MessageHelper.Console(e);
																								}

																							});

		public View MainView
		{
			get { return (View)GetValue(MainViewProperty); }
			set { SetValue(MainViewProperty, value); }
		}
		#endregion

		public FrontlinerActivityLayout()
		{
			// Creates contentView, which the MainView change callback writes into.
			InitializeComponent();
		}
	}
}
