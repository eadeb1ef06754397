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
					var list = newValue as List<Models.CategoryModel>;
					if (list != null) {
						Grid cont = new Grid();
						cont.BackgroundColor = Color.FromHex("#EDEDEF");
						cont.Padding = new Thickness(10,10);
						cont.ColumnSpacing = 10;
						cont.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
						cont.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
						cont.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
						cont.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
						cont.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
						cont.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

						var device = DependencyService.Get<INativeHelper>().GetDisplayScreenWidth;
						const double padding = 70;
						double hReq = (device - padding - (10*4)) / 4;

						var x = 1;
						var y = 1;
						foreach (var data in list) {
							if (x % 5 == 0) {
								y++;
								x = 1;
							}

							cont.Children.Add(new CategoryBox(data) {
								HeightRequest = hReq
							}, x - 1, y);
							x++;
						}

						ctrl.Content = cont;
						ctrl.IsVisible = list.Any();
					}
				}
			});

		public IList<Models.CategoryModel> ListCategoryMenu {
			get => (IList<Models.CategoryModel>)GetValue(ListCategoryMenuProperty);
			set => SetValue(ListCategoryMenuProperty, value);
		}

		public CategoryMenuView() : base() {
			IsVisible = false;
		}
	}

}
