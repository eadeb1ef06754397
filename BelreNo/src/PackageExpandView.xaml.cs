/*
 * Shows a list of packages as a vertical stack of expandable rows, one PackageExpandItemView per
 * package. Setting ItemsSource, either by binding or in code, stores the list and rebuilds the
 * rows on the main thread.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PackageExpandView : ContentView
    {
        /// <summary>
        /// The change callback routes through the ItemsSource setter, so a bound value and a direct
        /// assignment both rebuild the rows.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(List<UserPackage>), typeof(PackageExpandView), null, BindingMode.Default, null, (bindable, oldValue, newValue) =>
        {
            var Current = bindable as PackageExpandView;
            var NewSource = newValue as List<UserPackage>;
            Current.ItemsSource = NewSource;
        });

        List<UserPackage> _itemsSource;
        public List<UserPackage> ItemsSource
        {
            set
            {
                _itemsSource = value;
                Init(value);
            }
            get
            {
                return _itemsSource;
            }
        }

        public PackageExpandView()
        {
            InitializeComponent();
        }

        public void Init(List<UserPackage> userPackages)
        {
            // A null list is ignored, leaving the rows already shown in place.
            if (userPackages != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try {
                        // Old rows are cleared first so a new list replaces them rather than
                        // appending, and an empty list leaves the stack empty.
                        OuterContent.Children.Clear();

                        foreach (var u in userPackages)
                        {
                            var v = new PackageExpandItemView();
                            v.Init(u);
                            OuterContent.Children.Add(v);
                        }
                    }
                    catch (Exception ex) {
                        DebugHelper.WriteLine("PackageExpandView Init() MainThread ===> " + ex.Message + "\n" + ex.StackTrace, true);
                    }
                });

            }
        }
    }
}
