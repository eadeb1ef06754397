/*
 * Shows category tiles in a four-column grid that is rebuilt whenever ListCategoryMenu changes.
 * The view starts hidden, and the property-changed callback replaces its whole Content and shows
 * it only when the new list has items.
 */
using System.Collections.Generic;
using System.Linq;
using BelreNo.Interfaces;
using Xamarin.Forms;

namespace BelreNo
{
	public class CategoryMenuView : ContentView
	{
		public static readonly BindableProperty ListCategoryMenuProperty = BindableProperty.Create(
			propertyName: "ListCategoryMenu",
			returnType: typeof(IList<Models.CategoryModel>),
			declaringType: typeof(CategoryMenuView),
			defaultValue: null,
			defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => {
				var ctrl = bindable as CategoryMenuView;
				if (ctrl != null) {
					// Only a List<CategoryModel> passes this cast; a null or any other IList
					// leaves the current content and visibility unchanged.
					var list = newValue as List<Models.CategoryModel>;
					if (list != null) {
						Grid grid = new Grid();
						grid.BackgroundColor = Color.FromHex("#EDEDEF");
						grid.Padding = new Thickness(10,10);
						grid.ColumnSpacing = 10;
						grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
						grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
						grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
						grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
						grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
						grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

						var screenWidth = DependencyService.Get<INativeHelper>().GetDisplayScreenWidth;
						const double padding = 70;
						// Each tile's height matches one column's width: with a screen width of
						// 400, (400 - 70 - 40) / 4 = 72.5.
						double hReq = (screenWidth - padding - (10*4)) / 4;

						// x is 1-based and y starts at 1, so row 0 stays empty. The fifth item
						// resets x to 1 and moves to column 0 of row 2.
						var x = 1;
						var y = 1;
						foreach (var data in list) {
							if (x % 5 == 0) {
								y++;
								x = 1;
							}

							grid.Children.Add(new CategoryBox(data) {
								HeightRequest = hReq
							}, x - 1, y);
							x++;
						}

						ctrl.Content = grid;
						// An empty list yields an empty grid that stays hidden.
						ctrl.IsVisible = list.Any();
					}
				}
			});

		public IList<Models.CategoryModel> ListCategoryMenu {
			get => (IList<Models.CategoryModel>)GetValue(ListCategoryMenuProperty);
			set => SetValue(ListCategoryMenuProperty, value);
		}

		public CategoryMenuView() : base() {
			// Hidden until a non-empty list is assigned.
			IsVisible = false;
		}
	}

}
