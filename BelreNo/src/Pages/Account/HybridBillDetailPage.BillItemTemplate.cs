/*
 * Defines a page that shows bill details, holding its header, summary, usage-list and button
 * controls as fields and building them through InitializeComponent in the constructor. A static
 * factory supplies the row template for a bill-item list, laying out three bound columns per row.
 * Two click handlers send the user back one page or to the home page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BelreNo.Controls.Bases;

using BelreNo.Helpers;


namespace BelreNo.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HybridBillDetailPage : BaseContentPage
	{
		private BaseImage button;
		private BaseImage buttonHome;
		private Label HeaderLabel;
		private Label MonthLabel;
		private Label MonthValueLabel;
		private Label ThisMonthLabel;
		private Label ThisMonthValueLabel;
		private Label OutstandingLabel;
		private Label OutstandingValueLabel;
		private Label TotalBillLabel;
		private Label TotalBillValueLabel;
		private Label DueDateLabel;
		private Label DueDateValueLabel;
		private Label UsageDetailLabel;
		private Label DateLabel;
		private Label PackageLabel;
		private Label NominalLabel;
		private ListView UsageListView;
		private Button EmailButton;
		private Button PayButton;

		public HybridBillDetailPage ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// The returned template runs its lambda once for each cell it creates, so every row gets
		/// its own grid and labels.
		/// </summary>
		internal static DataTemplate CreateBillItemTemplate ()
		{
			return new DataTemplate (() =>
			{
				var grid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
				// Star widths are proportional: 0.3, 0.4 and 0.3 give the middle column 40% of the
				// row and each outer column 30%.
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.3, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.4, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.3, GridUnitType.Star) });

				grid.Children.Add (CreateBillItemColumn ("Date", 0));
				grid.Children.Add (CreateBillItemColumn ("Type", 1));
				grid.Children.Add (CreateBillItemColumn ("Amount", 2));

				return new ViewCell { View = grid };
			});
		}

		/// <summary>
		/// The path is resolved against each row's BindingContext, and the column index places the
		/// stack in the single-row grid.
		/// </summary>
		private static StackLayout CreateBillItemColumn (string path, int column)
		{
			var stack = new StackLayout { Padding = new Thickness (5) };
			Grid.SetRow (stack, 0);
			Grid.SetColumn (stack, column);

			var label = new Label ();
			// A dynamic resource reference makes the label follow the "GrayLabel" style even if
			// that resource is replaced later.
			label.SetDynamicResource (VisualElement.StyleProperty, "GrayLabel");
			label.FontSize = 14;
			label.SetBinding (Label.TextProperty, path);
			label.VerticalOptions = LayoutOptions.Center;
			label.VerticalTextAlignment = TextAlignment.Center;

			stack.Children.Add (label);
			return stack;
		}

		void OnBackClicked(object sender, System.EventArgs e)
		{
			Utils.NavigationService.Pop();
		}

		void HomeIconClicekd(object sender, System.EventArgs e)
		{
			Utils.NavigationService.BackToHome();
		}
	}
}
