/*
 * Builds the template that shows each filter option as a chip whose text and selection are bound
 * to a ChipInfoViewModel, and defines that model, whose setters go through the inherited
 * SetProperty.
 */
using BelreNo.Controls;
using BelreNo.Utils.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace BelreNo.Pages.Product.Views
{
	public partial class SearchFilterView : PancakeView
	{
		private DataTemplate CreateChipTemplate()
		{
			// The factory makes a new ChipView for each item, and the bindings resolve against
			// that item's BindingContext.
			return new DataTemplate(() =>
			{
				var chipView = new ChipView();
				chipView.SetBinding(ChipView.TextProperty, new Binding("Name"));
				chipView.SetBinding(ChipView.IsSelectedProperty, new Binding("IsSelected"));
				chipView.Margin = new Thickness(0, 10, 10, 0);
				return chipView;
			});
		}
	}

	/// <summary>
	/// Property names must match the binding paths "Name" and "IsSelected" used in
	/// CreateChipTemplate.
	/// </summary>
	public class ChipInfoViewModel : BaseViewModel
	{
		string name;
		public string Name
		{
			get => name;
			set => SetProperty(ref name, value);
		}

		bool isSelected;
		public bool IsSelected
		{
			get => isSelected;
			set => SetProperty(ref isSelected, value);
		}

	}
}
