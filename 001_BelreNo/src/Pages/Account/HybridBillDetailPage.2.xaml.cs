using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BelreNo.Controls.Bases;

using BelreNo.Helpers;


namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HybridBillDetailPage : BaseContentPage
	{
		public HybridBillDetailPage ()
		{
			InitializeComponent ();
		}

		internal static DataTemplate CreateBillItemTemplate ()
		{
			return new DataTemplate (() =>
			{
				var grid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.3, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.4, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.3, GridUnitType.Star) });

				grid.Children.Add (CreateBillItemColumn ("Date", 0));
				grid.Children.Add (CreateBillItemColumn ("Type", 1));
				grid.Children.Add (CreateBillItemColumn ("Amount", 2));

				return new ViewCell { View = grid };
			});
		}

		private static StackLayout CreateBillItemColumn (string path, int column)
		{
			var stack = new StackLayout { Padding = new Thickness (5) };
			Grid.SetRow (stack, 0);
			Grid.SetColumn (stack, column);

			var label = new Label ();
			label.SetDynamicResource (VisualElement.StyleProperty, "GrayLabel");
			label.FontSize = 14;
			label.SetBinding (Label.TextProperty, path);
			label.VerticalOptions = LayoutOptions.Center;
			label.VerticalTextAlignment = TextAlignment.Center;

			stack.Children.Add (label);
			return stack;
		}
	}
}
