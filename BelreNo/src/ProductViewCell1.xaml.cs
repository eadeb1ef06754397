/*
 * Fills a list cell's category header once from its bound view model, then keeps it fixed. The
 * first non-null view model sets the header's id, name and tap command, and either appends a
 * horizontal product list or sets the more label.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductViewCell1 : ViewCell
    {
        /// <summary>
        /// Once true, later binding context changes are ignored and base appearing is skipped.
        /// </summary>
        bool IsInitialized;

		public ProductViewCell1 ()
		{
			InitializeComponent ();
            CategoryMoreLabel.Text = Localization.TextResources.More.ToUpper();
		}

        protected override void OnAppearing()
        {
            if (IsInitialized)
                return;

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        { }

        protected override void OnBindingContextChanged()
        {
            var vm = BindingContext as ProductContentPageViewModel;
            if (!IsInitialized && vm != null)
            {
                CategoryLayout.ClassId = vm.CategoryID;
                CategoryNameLabel.Text = vm.CategoryName;
                CategoryLayoutTap.Command = vm.CategoryCommand;

                // Non-light versions hide the row image and add the product list to the header's
                // parent stack.
                if (!vm.IsLightVersion)
                {
                    // Hide
                    rowImage.IsVisible = false;
                    (CategoryLayout.Parent as StackLayout).Children.Add(new ProductHorizontalListView(vm.CategoryID, vm.ProductList, vm._categoryEnum != ProductCategoryEnum.NCO));
                }
                else 
                    CategoryMoreLabel.Text = vm.MoreLabel;

                IsInitialized = true;
            }
        }
    }
}
