/*
 * Shows a list of package products as a vertical stack of expandable entries. Setting ItemsSource,
 * directly or through the bindable property's change callback, stores the list and calls Init.
 * Init queues a rebuild on the UI thread that creates one PackageProductExpandView per package,
 * and it logs any exception.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PackageProductView : ContentView
	{
		public static readonly BindableProperty ItemsSourceProperty =
           BindableProperty.Create("ItemsSource", typeof(List<PackageProduct>), typeof(PackageProductView), null, propertyChanged: (bindable, oldValue, newValue) =>
           {
			   var itemListView = bindable as PackageProductView;
               itemListView.ItemsSource = newValue as List<PackageProduct>;
           });

		List<PackageProduct> _itemsSource;

		public List<PackageProduct> ItemsSource
		{
			get
			{
				return _itemsSource;
			}
			set
			{
				_itemsSource = value;
				Init(value);
			}
		}

		public PackageProductView()
		{
			InitializeComponent();
		}
		public void Init(List<PackageProduct> userPackages)
		{

			// A null list is stored but leaves the current entries on screen, while an empty list
			// clears them.
			if (userPackages != null)
			{

				Device.BeginInvokeOnMainThread(() =>
				{
					try
					{
						// Clearing first stops repeated calls from adding the entries a second
						// time.
						packageView.Children.Clear();

						foreach (var userPackage in userPackages)
						{
							var packageExpandView = new PackageProductExpandView();
							packageExpandView.Init(userPackage);
							packageView.Children.Add(packageExpandView);
						}
					}
					catch(Exception ex) {
						DebugHelper.WriteLine("PackageExpandView Init() MainThread ===> " + ex.Message + "\n" + ex.StackTrace, true);
					}
				});
			}
		}
	}
}
